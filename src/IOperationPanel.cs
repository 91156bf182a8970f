/// <summary>
/// An operation panel of the table: chuxian shows it, xiaoshi hides it.
/// </summary>
public interface IOperationPanel
{
    void chuxian();
    void xiaoshi();
}
