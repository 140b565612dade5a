/*
 * Declares a single parameterless Update method that implementers provide.
 */
namespace UniLib
{
	public interface IHandler
	{
		void Update();
	}
}
