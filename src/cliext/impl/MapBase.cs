namespace cliext.impl
{
    using System;
    using Microsoft.VisualC.StlClr;

    class MapBase
        : OrderedPairStore, IDisposable
    {	// ordered container of pairs, kept as a list sorted by key_comp
        internal ListNode _Myhead;
        internal int _Mysize;

        public MapBase()
        {	// construct empty container
            _Myhead = new ListNode(null, null);
            _Myhead._Mycont = this;
        }

        public MapBase(MapBase _Right)
            : base(_Right.key_comp())
        {	// construct container with copies of the nodes of _Right
            _Multi = _Right._Multi;
            _Myhead = new ListNode(null, null);
            _Myhead._Mycont = this;
            GenericPair<ListNode, bool> _Ans = null;
            for (ListNode _Node = _Right._Myhead._Next; _Node != _Right._Myhead; _Node = _Node._Next)
                insert_node(ref _Ans, new GenericPair<string, string>(_Node._Value.first, _Node._Value.second));
        }

        /// <summary>
        /// Inserts _Val before the first node whose key does not precede it (after equal keys when
        /// _Multi). In a map an existing node with an equivalent key is reported instead, with false.
        /// </summary>
        public void insert_node(ref GenericPair<ListNode, bool> _Ans, GenericPair<string, string> _Val)
        {	// try to insert node with value _Val
            ListNode _Where = _Myhead._Next;
            while (_Where != _Myhead
                && (_Multi ? !comp(_Val.first, _Where._Value.first) : comp(_Where._Value.first, _Val.first)))
                _Where = _Where._Next;
            if (!_Multi && _Where != _Myhead && !comp(_Val.first, _Where._Value.first))
            {
                _Ans = new GenericPair<ListNode, bool>(_Where, false);
                return;
            }
            ListNode _Node = new ListNode(_Myhead, _Val);
            _Node._Next = _Where;
            _Node._Prev = _Where._Prev;
            _Where._Prev._Next = _Node;
            _Where._Prev = _Node;
            ++_Mysize;
            _Ans = new GenericPair<ListNode, bool>(_Node, true);
        }

        public void Dispose()
        {	// erase all nodes; their iterators become invalid
            for (ListNode _Node = _Myhead._Next; _Node != _Myhead; _Node = _Node._Next)
                _Node._Head = null;
            _Myhead._Next = _Myhead;
            _Myhead._Prev = _Myhead;
            _Mysize = 0;
        }
    }
}
