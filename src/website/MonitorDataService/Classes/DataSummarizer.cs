/*
 * Sums each channel column of every table in a DataSet and pairs each total with its cost and
 * channel alias. Each table name must be an integer device address, which is used to look up that
 * device's aliases. The "date" column is skipped. PowerType chooses the column suffix, "watt" or
 * "kwh", and the part of the column name left after removing the suffix names the channel.
 */
namespace Website.MonitorDataService.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class DataSummarizer
    {
        public List<DataSummery> Data = new List<DataSummery>();

        public DataSummarizer()
        {
        }

        public DataSummarizer(DataSet dataset, PowerType powerType, string applicationID)
        {
            this.Data = this.convert(dataset, powerType, applicationID);
        }

        private List<DataSummery> convert(DataSet ds, PowerType powerType, string applicationID)
        {
            string column = "watt";

            Helpers helpers = new Helpers();
            DataRow applicationSettings = helpers.GetApplicationSettings(applicationID);

            double cost = Convert.ToDouble(applicationSettings["kwhcost1"]);

            // The column suffix stays "watt" unless the type is KWH.
            switch (powerType)
            {
                case PowerType.Watt:
                    column = "watt";
                    break;
                case PowerType.KWH:
                    column = "kwh";
                    break;
            }

            List<DataSummery> dataList = new List<DataSummery>();

            foreach (DataTable dt in ds.Tables)
            {
                DataRow applicationInfo = helpers.GetApplicationInfo(applicationID,
                    Convert.ToInt32(dt.TableName));

                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.ColumnName != "date")
                    {
                        // With KWH, column "ch1kwh" becomes channel "ch1", whose alias is read
                        // from "ch1alias"; Replace removes every occurrence of the suffix.
                        var columnName = dc.ColumnName.Replace(column, "");

                        double res = 0;

                        // Get sum value
                        try
                        {
                            // If Compute throws, or returns DBNull for a column with no values so
                            // that Convert throws, the sum stays 0.
                            res = Convert.ToDouble(dt.Compute("Sum(" + columnName + column + ")", null));
                        }
                        catch (Exception)
                        {
                        }

                        // The cost uses the kwhcost1 rate whether the summed column holds watts or
                        // kWh.
                        double cost2 = res * cost;

                        string channelName = applicationInfo[columnName + "alias"].ToString();
                        dataList.Add(new DataSummery(channelName, res, cost2));
                    }
                }
            }

            return dataList;
        }
    }
}
