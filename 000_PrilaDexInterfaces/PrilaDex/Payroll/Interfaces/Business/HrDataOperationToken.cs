using System;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// Ends a bulk operation of an HR data storage; plain Dispose ends it without saving.
    /// </summary>
    public class HrDataOperationToken : IDisposable
    {
        private readonly Func<bool, bool> finish;
        private bool finished;

        public HrDataOperationToken(Func<bool, bool> finish)
        {
            this.finish = finish;
        }

        /// <summary>
        /// Ends the bulk operation, saving its writes when commit is set; gives false when the
        /// save fails. A second call does nothing and gives true.
        /// </summary>
        public bool Dispose(bool commit)
        {
            if (finished)
            {
                return true;
            }

            finished = true;
            return finish(commit);
        }

        public void Dispose()
        {
            Dispose(false);
        }
    }
}
