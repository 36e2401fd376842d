/*
 * Extension methods on APIService that get the NotImplementedMethodAttribute of a service method
 * by name through GetMethodAttributeValue; their selector returns the attribute unchanged.
 */
using PrilaDex.Payroll.Interfaces.Attributes;
using System.ComponentModel.DataAnnotations;
using static PrilaDex.Payroll.ApplicationLayer.ExtensionMethods;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services
{    
    public static class ApiServiceExtensionMethods
    {
        public static NotImplementedMethodAttribute GetAttributeFromMethod(this APIService o, string methodName)
        {
            return o.GetMethodAttributeValue(methodName,
                (NotImplementedMethodAttribute a) => 
            {
                    return a;
            },null);
        }
        
        /// <summary>
        /// Same lookup as GetAttributeFromMethod, with the method name fixed to the literal
        /// "SendTransferPayment".
        /// </summary>
        public static NotImplementedMethodAttribute GetAttributeFromSendtransferPaymentMethod(this APIService o)
        {
            return o.GetMethodAttributeValue("SendTransferPayment",
            (NotImplementedMethodAttribute a) =>
            {
                return a;
            }, null);
        }

    }
}
