/*
 * Turns a table of monitor readings for one device into CSV text. Convert builds one output row
 * per channel for each input row, channel by channel, and labels it with the channel alias from
 * the device's applicationinfo row. ToCSV then joins the headers and values with commas and
 * newlines.
 */
using System;
using System.Text;
using System.Data;

namespace Website.MonitorDataService.Classes
{
    public class MonitorDataTableToCSV
    {
        public int DeviceAddress;
        public string ApplicationID;

        public MonitorDataTableToCSV(int deviceAddress, string applicationID)
        {
            DeviceAddress = deviceAddress;
            ApplicationID = applicationID;
        }
        public string Convert(DataTable dt)
        {

            Helpers h = new Helpers();
            
            // get the application settings

            DataRow applicationInfo = h.GetApplicationInfo(ApplicationID, DeviceAddress);


            // create the data table
            DataTable dtO = new DataTable(DeviceAddress.ToString());
            dtO.Columns.Add("Channel Name");
            dtO.Columns.Add("Date");
            dtO.Columns.Add("Watt");
            dtO.Columns.Add("KWH");


            // loop the channels
            string[] channels = new string[] { "ch1", "ch2", "aux1", "aux2", "aux3", "aux4", "aux5" };
            // Every input row repeats once per channel, so 10 readings give 70 output rows grouped
            // by channel; dt needs a watt and a kwh column for all seven channels.
            foreach (string chan in channels)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    
                    DataRow odr = dtO.NewRow();


                    // monitor data
                    double watt = System.Convert.ToDouble(dr[chan + "watt"]);
                    odr["Watt"] = Math.Round(watt,3);
                    odr["Date"] = dr["date"].ToString();
                    odr["KWH"] = dr[chan + "kwh"].ToString();

                    // channel alias
                    string channelAlias = applicationInfo[chan + "alias"].ToString();
                    // ToCSV writes values without quoting, so commas in the alias are swapped for
                    // " : " to keep the four columns aligned.
                    channelAlias = channelAlias.Replace(",", " : ");
                    odr["Channel Name"] = channelAlias;

                    // add to the new table
                    dtO.Rows.Add(odr);
                    




                }

            }

            

            // The header line comes first, followed by one line per row, each ending in "\n".
            return this.ToCSV(dtO);
        }
        public string ToCSV(DataTable table)
        {
            StringBuilder sb = new StringBuilder();

            // add in the column headers 
            for (int i=0; i<table.Columns.Count;i++)
            {
                sb.Append(table.Columns[i].ColumnName);
                sb.Append(i == table.Columns.Count - 1 ? "\n" : ","); // put the comma after each column header, except the last one
            }

            // now write the rows
            foreach(DataRow dr in table.Rows)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    sb.Append(dr[i].ToString());
                    sb.Append(i == table.Columns.Count - 1 ? "\n" : ",");
                }
            }


            return sb.ToString();
        }


    }
}
