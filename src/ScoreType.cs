/// <summary>
/// Outcome of one call, reported by TopSocket to IncomingConnectionController.setScoreType.
/// </summary>
public enum ScoreType
{
    callComplete,
    callFailed
}
