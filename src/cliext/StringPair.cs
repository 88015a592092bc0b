using System;

namespace cliext
	{
/// <summary>
/// Fields are public and mutable and take the given values as passed, nulls included.
/// </summary>
internal class StringPair {	// key/mapped value pair
public string first;
public string second;

public StringPair(String _Val1, String _Val2)
		{	// construct from operands
		first = _Val1;
		second = _Val2;
		}
	}
	}
