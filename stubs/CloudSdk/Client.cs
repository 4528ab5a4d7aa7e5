// Stand-in for the maker's cloud SDK: a client's configuration and an API call's answer.
namespace Autodesk.Forge.Client
{
    public class Configuration
    {
        public string AccessToken { get; set; }
    }

    public class ApiResponse<T>
    {
        public ApiResponse(T data) { Data = data; }

        public T Data { get; }
    }
}
