/*
 * Declares a DataToCSV class whose Convert method accepts a DataSet.
 */
using System.Data;

public class DataToCSV
{
    public DataToCSV()
    {
    }

    public void Convert(DataSet Tables)
    {
    }
}
