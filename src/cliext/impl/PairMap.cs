using System;
using System.Reflection;
using Microsoft.VisualC.StlClr;
using Microsoft.VisualC.StlClr.Generic;

namespace cliext
{
	namespace impl
	{
internal class PairMap
: MapBase 
{
#region CONSTRUCTORS
public PairMap(PairMap _Right)
		: base(_Right)
		{	// construct map with nodes from _Right
		}

public PairMap()
		{	// construct empty map
		}

#endregion
public string this[string _Key]
		{	// get or set mapped value for _Key, inserting null for a missing key
		get
			{
			GenericPair<ListNode, bool> _Ans = null;
			insert_node(ref _Ans, new GenericPair<String, String>(_Key, null));
			return (_Ans.first._Value.second);
			}
		set
			{
			GenericPair<ListNode, bool> _Ans = null;
			insert_node(ref _Ans, new GenericPair<String, String>(_Key, null));
			_Ans.first._Value.second = value;
			}
		}

public static GenericPair<string, string> make_value(string _Key, string _Mapped)
		{	// make a pair
		
		return (new GenericPair<string, string>(_Key, _Mapped));
		}

/// <summary>
/// Copies both strings of _Val into a new GenericPair before inserting. _Outval gets an iterator to
/// the node insert_node reports, with its flag passed through unchanged.
/// </summary>
public void insert(ref GenericPair<NodeIterator, bool> _Outval, StringPair _Val)
		{	// try to insert node with value _Val
		GenericPair<ListNode, bool> _Ans = null;
		NodeIterator _Result;
		
		String _V2 = _Val.second;
		String _V1 = _Val.first;
		insert_node(ref _Ans, new GenericPair<String, String>(_V1, _V2)); 
		// insert_node must assign _Ans, which starts null, or this line throws.
		_Result._Mynode = _Ans.first;
		_Outval = new GenericPair<NodeIterator, bool>(_Result, _Ans.second);
		}
}
	}
}
