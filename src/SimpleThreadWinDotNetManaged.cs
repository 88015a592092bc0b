using System.Threading;

unsafe partial class SimpleThreadWinDotNetManaged
{
    IndepSimpleRunner* _indepSimpleRunner; //  threadプロシージャを実行するクラス

    Thread _thread;             //  スレッド実体
    bool _shutdown = false;     //  スレッド終了指示（true=終了）

    public SimpleThreadWinDotNetManaged(IndepSimpleRunner* indepSimpleRunner)
    {
        _indepSimpleRunner = indepSimpleRunner;
    }
    public void run()
    {
        // Each call creates and starts a new thread; runThread runs on it, not on the caller's
        // thread.
        _thread = new Thread(new ThreadStart(runThread));
        _thread.Start();
    }
}
