// Stand-in for the Google2u runtime: the interfaces its generated tables (src/Google2u) implement.
namespace Google2u
{
    /// <summary>One row of a generated table: its columns as strings.</summary>
    public interface IGoogle2uRow
    {
        int Length { get; }
        string this[int i] { get; }
        string GetStringDataByIndex(int index);
        string GetStringData(string colID);
    }

    /// <summary>A generated table: rows by name.</summary>
    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_RowString);
    }
}
