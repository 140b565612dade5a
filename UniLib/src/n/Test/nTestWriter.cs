/*
 * Declares one method that writes a test suite out to a given path.
 */
namespace n.Test
{
	public interface nTestWriter
	{
		void Write (string path, nTestSuite suite);
	}

}
