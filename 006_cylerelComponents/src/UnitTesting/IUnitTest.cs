/*
 * Test reports whether the test passed, as a bool.
 */
namespace cylerel.Components.UnitTesting {
	public interface IUnitTest {
		bool Test();
	}
}
