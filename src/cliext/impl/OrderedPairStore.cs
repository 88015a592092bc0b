namespace cliext.impl
{
    using Microsoft.VisualC.StlClr;

    class OrderedPairStore
    {	// specialization of binary function _Container::key_compare for map or multimap
        internal BinaryDelegate<string, string, bool> comp;
        internal bool _Multi;	// true for multimap, false for map

        public OrderedPairStore(BinaryDelegate<string, string, bool> _Pred)
        {	// construct from predicate object
            comp = _Pred;
            _Multi = false;
        }

        public OrderedPairStore()
        {
            // Without a predicate, keys are ordered by GlobalFunctions.CompareKeys.
            comp = new BinaryDelegate<string, string, bool>(GlobalFunctions.CompareKeys);
            // False means map, so each key may appear once.
            _Multi = false;
        }

        public BinaryDelegate<string, string, bool> key_comp()
        {	// return currently stored key_compare
            return (comp);
        }

        public BinaryDelegate<GenericPair<string, string>, GenericPair<string, string>, bool> value_comp()
        {	// return object for value_compare
            // Each call wraps _Value_compare in a new delegate, which uses whatever comp holds
            // when called.
            return (new BinaryDelegate<GenericPair<string, string>, GenericPair<string, string>, bool>(_Value_compare));
        }

        // comparator for values
        internal bool _Value_compare(GenericPair<string, string> _Left, GenericPair<string, string> _Right)
        {	// test if _Left precedes _Right by comparing just keys
            // Only keys are compared: two pairs with equal keys and different values count as
            // equivalent.
            return (comp(_Left.first, _Right.first));
        }

        // get reference to key in value object
        public static string get_key(ref GenericPair<string, string> _Val)
        {	// return reference to key in object
            return (_Val.first);
        }

        // store value data in box 
        public static void unmake_value(ref GenericPair<string, string> _Val)
        {	// do nothing (values are not boxed)
        }
    }
}
