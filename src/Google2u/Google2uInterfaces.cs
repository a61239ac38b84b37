/*
 * A database yields rows by string key; rows yield column strings.
 */
namespace Google2u
{
    public interface IGoogle2uDB
    {
        IGoogle2uRow GetGenRow(string in_rowString);
    }

    public interface IGoogle2uRow
    {
        string GetStringData(string in_colID);
    }
}
