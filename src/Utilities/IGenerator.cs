namespace Vellelor.Utilities
{
	/// <summary>
	/// Makes one value of T from the state given to the generator at construction.
	/// </summary>
	public interface IGenerator<T>
	{
		T Generate();
	}
}
