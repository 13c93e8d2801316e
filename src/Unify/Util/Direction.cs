/*
 * Four directions, valued 0 to 3 in declaration order: Left is 0 and Down is 3.
 */
namespace WelneVan
{
	public enum Direction
	{
		Left,
		Right,
		Up,
		Down,
	}
}
