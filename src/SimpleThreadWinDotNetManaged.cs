using System;
using System.Runtime.InteropServices;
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
    // Calls the runner's work, a delegate held by GCHandle in its first slot, until stop.
    void runThread()
    {
        ThreadStart work = (ThreadStart)GCHandle.FromIntPtr(new IntPtr(*(int*)_indepSimpleRunner)).Target;
        while (!_shutdown)
        {
            work();
        }
    }
    public void stop()
    {
        _shutdown = true;
        _thread.Join();
    }
}
