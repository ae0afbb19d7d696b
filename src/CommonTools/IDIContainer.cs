namespace IXVEVO.CommonTools.CSI
{
    /// <summary>
    /// DI container handed in by the caller of the library; resolves an object by its registered name.
    /// </summary>
    public interface IDIContainer
    {
        T Resolve<T>(string name);
    }
}
