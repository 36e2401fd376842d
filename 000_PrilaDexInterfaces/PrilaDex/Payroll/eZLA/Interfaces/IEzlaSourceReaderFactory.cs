namespace PrilaDex.Payroll.eZLA.Interfaces
{
    /// <summary>
    /// Picks the reader for the given source parameters.
    /// </summary>
    public interface IEzlaSourceReaderFactory
    {
        IEzlaSourceDataReader GetSourceDataReader(IEzlaSourceDataParameters parameters);
    }
}
