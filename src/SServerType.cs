/// <summary>
/// Kind of a special service; TransJob and TransferJob name the same service.
/// </summary>
public enum SServerType
{
    Custom = 0,
    ChangeName = 1,
    TransferJob = 2,
    TransJob = TransferJob
}
