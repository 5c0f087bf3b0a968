/// <summary>
/// Smp等待指令，Tick返回true时等待结束
/// </summary>
public interface IWait
{
    bool Tick();
}
