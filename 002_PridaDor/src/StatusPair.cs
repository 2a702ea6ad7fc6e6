/// <summary>
/// Holds a byte code and an int level, set once in the constructor through private setters and
/// readable only through the getters.
/// </summary>
internal sealed class StatusPair
{
	private byte _code;
	private int _level;

	public StatusPair(byte code, int level)
	{
		SetCode(code);
		SetLevel(level);
	}

	public byte GetCode()
	{
		return _code;
	}

	private void SetCode(byte code)
	{
		_code = code;
	}

	public int GetLevel()
	{
		return _level;
	}

	private void SetLevel(int level)
	{
		_level = level;
	}
}
