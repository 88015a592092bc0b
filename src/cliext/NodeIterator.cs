/*
 * A bidirectional iterator over string-pair list nodes, kept as a value type that holds only the
 * current ListNode. Moving, reading and comparing all go through that node: next and prev follow
 * its links, and the value getters return a reference into it. Equality requires both sides to
 * reach the same container through the node's _Head. The explicit interface members forward to the
 * public ones, so generic StlClr callers and direct callers behave alike.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC.StlClr;
using Microsoft.VisualC.StlClr.Generic;
using cliext.impl;

namespace cliext {
using cliext.impl;

// VALUE TYPE NodeIterator
internal struct NodeIterator : IBidirectionalIterator<GenericPair<string, string>>
{	// iterator for nonmutable sequence
	/// <summary>
	/// The only state. Copying the struct copies this reference, so advancing one copy leaves the
	/// other copies on their old node.
	/// </summary>
	internal ListNode _Mynode;

	public NodeIterator(ContainerBidirectionalIterator<GenericPair<string, string>> _Right)
		{	// construct from generic bidirectional iterator
		
		// get_node returns object, so a node of another type throws InvalidCastException here. A
		// null node yields an iterator whose container() is null.
		_Mynode = (ListNode)_Right.get_node();
		}
	public NodeIterator(ListNode _Node)
		{	// construct from list node
		_Mynode = _Node;
		}
	
	[SpecialNameAttribute]
	public void op_Implicit(ref ContainerBidirectionalIterator<GenericPair<string, string>> _Dest)
		{	// generic value as cast, _Dest <- this
		_Dest = new ContainerBidirectionalIterator<GenericPair<string, string>>(_Mynode);
		}
	#region 
int IBaseIterator<GenericPair<string, string>>.get_bias() {
            return this.get_bias();
        }
	#endregion 
	public int get_bias()
		{	// get iterator bias
		
		// Node iterators never carry an offset, which is why the generic equal_to also demands a
		// zero bias from the other side.
		return (0);
		}
	#region 
object IBaseIterator<GenericPair<string, string>>.get_node() {
            return this.get_node();
        }
	#endregion 
	public object get_node()
		{	// get pointer to node
		
		return (_Mynode);
		}
	#region 
[return: MarshalAs(UnmanagedType.U1)]
        bool IBaseIterator<GenericPair<string, string>>.valid() {
            return this.valid();
        }
	#endregion 
	[return: MarshalAs(UnmanagedType.U1)]
		public bool valid()
		{	// test if iterator is valid
		return (container() != null);
		}
	#region 
object IBaseIterator<GenericPair<string, string>>.container() {
            return this.container();
        }
	#endregion 
	public object container()
		{	// return container pointer
		
		// Null when there is no node or the node has no head, which makes valid false and makes
		// equal_to throw.
		return (_Mynode == null ? null : _Mynode._Head != null ? _Mynode._Head._Mycont : null);
		}
	#region 
void IBaseIterator<GenericPair<string, string>>.next() {
            this.next();
        }
	#endregion 
	public void next()
		{	// increment node pointer
		
		_Mynode = _Mynode.next_node();
		}
	#region 
[return: MarshalAs(UnmanagedType.U1)]
		bool IInputIterator<GenericPair<string, string>>.equal_to(IInputIterator<GenericPair<string, string>> _Right) 
		            {
		                return this.equal_to(_Right);
		            }
	#endregion 
	[return: MarshalAs(UnmanagedType.U1)]
		public bool equal_to(ref NodeIterator _Right)
		{	// test for iterator equality
		
		// Iterators from different containers, or one without a container, throw ArgumentException
		// instead of returning false. A loop like writeKeys therefore needs its start and end
		// nodes to share one container.
		if (container() != null && container() == _Right.container())
			return (_Mynode == _Right._Mynode ? true : false);
		else
			throw new ArgumentException();

		}
	[return: MarshalAs(UnmanagedType.U1)]
		public bool equal_to(IInputIterator<GenericPair<string, string>> _Right)
		{	// test for iterator equality
		
		if (container() != null && container() == _Right.container())
			return (0 == _Right.get_bias() && (object)_Mynode == _Right.get_node() ? true : false);
		else
			throw new ArgumentException();

		}
	#region 
		ref GenericPair<string, string> IInputIterator<GenericPair<string, string>>.get_cref() 
		            {
		                return ref _Mynode._Value;
		            }
		ref GenericPair<string, string> IOutputIterator<GenericPair<string, string>>.get_ref() 
		                {
		                    return ref _Mynode._Value;
		                }
	#endregion 
	/// <summary>
	/// Both getters return a reference into the node, so assigning through either one changes the
	/// stored pair; the "c" name adds no read-only guarantee.
	/// </summary>
	public ref GenericPair<string, string> get_cref()
		{	// return designated value
		
		return ref _Mynode._Value;
		}
	public ref GenericPair<string, string> get_ref()
		{	// return designated value
		
		return ref _Mynode._Value;
		}
	#region 
void IBidirectionalIterator<GenericPair<string, string>>.prev() {
            this.prev();
        }
	#endregion 
	public void prev()
		{	// decrement node pointer
		
		_Mynode = _Mynode.prev_node();
		}
	[SpecialNameAttribute]
		public static ref GenericPair<string, string> op_MemberSelection(ref NodeIterator _Left)
	    {
	        return ref _Left._Mynode._Value;
	    }
	[SpecialNameAttribute]
		public static NodeIterator op_Increment(ref NodeIterator _Left)
		{	// preincrement
		// Moves the caller's iterator in place and returns a copy of it after the move, matching
		// prefix increment.
		_Left._Mynode = _Left._Mynode.next_node();
		return (_Left);
		}
	[SpecialNameAttribute]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_Equality(ref NodeIterator _Right)
		{	// test for iterator equality
		return (equal_to(ref _Right));
		}
	[SpecialNameAttribute]
		[return: MarshalAs(UnmanagedType.U1)]
		public bool op_Inequality(ref NodeIterator _Right)
		{	// test for iterator inequality
		return (!equal_to(ref _Right));
		}
}
}
