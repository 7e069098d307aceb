// Stand-in for Plugin.FacebookClient.Abstractions: the response and its status, as MainPage reads them.
namespace Plugin.FacebookClient.Abstractions
{
    public enum FacebookActionStatus
    {
        Completed,
        Unauthorized,
        Error,
        Canceled
    }

    public class FacebookResponse<T>
    {
        public FacebookResponse(FacebookActionStatus status, T data, string message)
        {
            Status = status;
            Data = data;
            Message = message;
        }

        public FacebookActionStatus Status { get; }
        public T Data { get; }
        public string Message { get; }
    }
}
