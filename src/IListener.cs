/// <summary>
/// One-method contract; implementers refresh themselves when IRefreshListener is called.
/// </summary>
public interface IListener
{
	void IRefreshListener();
}
