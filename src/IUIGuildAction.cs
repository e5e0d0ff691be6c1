/// <summary>
/// Stores and returns an instance of T, and has a separate Initialize step.
/// </summary>
internal interface IUIGuildAction<T>
{
	void SetInstance(T t);

	T GetInstance();

	void Initialize();
}
