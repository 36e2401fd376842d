// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System;

namespace PersonalFilesApi.BusinessModel.Message
{
    /// <summary>
    /// The server's reply: success flag, error texts and the data asked for.
    /// </summary>
    public class ResponseMessageWithData<T>
    {
        public T Data { get; set; }

        public bool Success { get; set; }

        public string ErrorMsg { get; set; }

        public int ErrorCode { get; set; }

        public string ErrorCodeMsg { get; set; }

        public DateTime MessageTime { get; set; } = DateTime.Now;

        public Guid MessageId { get; set; } = Guid.NewGuid();

        public static ResponseMessageWithData<T> Ok(T data)
        {
            return new ResponseMessageWithData<T> { Data = data, Success = true };
        }

        public static ResponseMessageWithData<T> Error(string message)
        {
            return new ResponseMessageWithData<T> { Success = false, ErrorMsg = message, ErrorCodeMsg = message };
        }
    }
}
