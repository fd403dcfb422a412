/*
 * The response shape of the update service: status, message and result, untyped or as T.
 */
namespace BLDC_CTRL2.Update
{
    public class ApiResponse
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }
    }

    public class ApiResponse<T>
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public T Result { get; set; }
    }
}
