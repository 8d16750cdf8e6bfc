namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The constraint guarantees that every R passed to onResult exposes getStatus().
    /// </summary>
    public interface ResultCallback<R> where R : Result {
        /// <summary>
        /// Callback is triggered when the results are available.
        /// </summary>
        /// <param name="arg_Result_1">Result of the operation.</param>
        void onResult(R arg_Result_1);
    }
}
