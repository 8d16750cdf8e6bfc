namespace Com.Google.Android.Gms.Common.Api
{
/// <summary>

/// Provides access to the result of a request made to the server.

/// </summary>
public interface Result
{
    /// <summary>

    /// Returns the status of the request.

    /// </summary>

    Status getStatus();
}
}
