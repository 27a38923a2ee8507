/*
 * Numeric result codes for SDK API calls, with zero for success.
 */
namespace Kayac.Lobi.SDK
{
    public enum APIStatusCode
    {
        Success = 0,
        NetworkError = 100,
        ResponseError = 101,
        FatalError = 102,
    }
}
