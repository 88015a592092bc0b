namespace cliext.impl
{
    using Microsoft.VisualC.StlClr;

    class ListNode
    {	// node of the ordered list under MapBase
        internal ListNode _Next;
        internal ListNode _Prev;
        internal ListNode _Head;	// the container's head node; null once the node is erased
        internal MapBase _Mycont;	// the owning container, kept on the head node
        internal GenericPair<string, string> _Value;

        public ListNode(ListNode _Headnode, GenericPair<string, string> _Val)
        {	// construct a node; a null head makes this node the head
            _Head = _Headnode == null ? this : _Headnode;
            _Next = this;
            _Prev = this;
            _Value = _Val;
        }

        public ListNode next_node()
        {	// return successor
            return (_Next);
        }

        public ListNode prev_node()
        {	// return predecessor
            return (_Prev);
        }
    }
}
