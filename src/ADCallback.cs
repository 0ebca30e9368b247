/// <summary>
/// Receives the rewarded-video results that ADManager gets back from the activity.
/// </summary>
public interface ADCallback
{
    void onVideoComplete(int index);
    void onVideoFailed(int index);
    void onVideoClose(int index);
    void onVideoShow(int index);
}
