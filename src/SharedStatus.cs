/// <summary>
/// Status codes in the helpers' answers.
/// </summary>
public class SharedStatus
{
	public const int SUCCESS = 0;
}
