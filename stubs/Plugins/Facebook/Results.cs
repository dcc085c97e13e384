// Stand-in of the Facebook SDK for Unity: the answers FB hands to its callbacks, and the access token.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }
}
