namespace cliext
{
    using System.Collections;

    //  set  に使われているのでprivateを外した（for Android）
    class ComparerContainer
    {	// specialization of binary function _Container::value_compare for map or multimap
        internal IComparer _Mycomp;

        public ComparerContainer(IComparer _Comp)
        {	// construct from binary function
            // The comparer is kept as passed; null is not checked here.
            _Mycomp = _Comp;
        }
    }
}
