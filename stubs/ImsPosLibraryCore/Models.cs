// Small replacement for the maker's core library ImsPosLibraryCore, which is not available here:
// only the members that SchemeEngine uses.
namespace ImsPosLibraryCore.Models
{
    public class ConnectingUser
    {
        public string userConnectionString { get; set; } = string.Empty;
    }

    public class FunctionRequest<T>
    {
        public T data { get; set; } = default!;
    }

    public class FunctionResponse<T>
    {
        public string status { get; set; } = string.Empty;
        public T result { get; set; } = default!;
    }
}
