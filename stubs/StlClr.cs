// Stand-in for the parts of Microsoft's STL/CLR assembly (Microsoft.VisualC.StlClr) that the
// program's cliext map uses: the pair, the comparison delegate and the iterator interfaces.
namespace Microsoft.VisualC.StlClr
{
    public delegate TResult BinaryDelegate<TArg1, TArg2, TResult>(TArg1 _Left, TArg2 _Right);

    public class GenericPair<TValue1, TValue2>
    {
        public TValue1 first;
        public TValue2 second;

        public GenericPair(TValue1 _Val1, TValue2 _Val2)
        {
            first = _Val1;
            second = _Val2;
        }
    }
}

namespace Microsoft.VisualC.StlClr.Generic
{
    public interface IBaseIterator<TValue>
    {
        int get_bias();
        object get_node();
        bool valid();
        object container();
        void next();
    }

    public interface IInputIterator<TValue> : IBaseIterator<TValue>
    {
        bool equal_to(IInputIterator<TValue> _Right);
        ref TValue get_cref();
    }

    public interface IOutputIterator<TValue> : IBaseIterator<TValue>
    {
        ref TValue get_ref();
    }

    public interface IBidirectionalIterator<TValue> : IInputIterator<TValue>, IOutputIterator<TValue>
    {
        void prev();
    }

    /// <summary>
    /// A position in any bidirectional container, kept as the container's node.
    /// </summary>
    public class ContainerBidirectionalIterator<TValue>
    {
        object _Mynode;

        public ContainerBidirectionalIterator(object _Node)
        {
            _Mynode = _Node;
        }

        public object get_node()
        {
            return _Mynode;
        }
    }
}
