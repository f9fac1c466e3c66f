/*
 * Produces a consumption chart URL and a per-day list of actual and estimated kWh, cost and CO2.
 * Both constructors read the monthly target from the application settings. When the passed
 * estimate is zero, they use that target as the estimate. They then let ConsumptionChartBuilder
 * produce the actual and estimated tables and the chart URL, and finally call buildStats. The two
 * constructors differ only in whether the period is given as a month and year or as a date string.
 * buildStats reads the kwh columns as running totals and turns them into daily amounts.
 */
namespace Website.MonitorDataService.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class ConsumptionResult
    {
        public string ChartUrl;
        public int ConsumptionTarget;
        private DataTable actualData;
        private DataTable estimatedData;
        private string applicationID;
        public List<ConsumptionResultData> ConsumptionData = new List<ConsumptionResultData>();
        /// <summary>
        /// Every constructor replaces this instance with the result of Get().
        /// </summary>
        private SetupProperties setupProperties = new SetupProperties();
        private Helpers helpers = new Helpers();

        public ConsumptionResult()
        {
            setupProperties = setupProperties.Get();
        }

        public ConsumptionResult(string appID, DataSet ds, double estimatedKWH, int chartWidth, int chartHeight, int mon, int yr)
        {
            this.setupProperties = setupProperties.Get();
            this.applicationID = appID;
            DataRow appInfo = helpers.GetApplicationSettings(applicationID);
            // The target is held as an int, so an estimate taken from it below is always a whole
            // number.
            this.ConsumptionTarget = Convert.ToInt32(appInfo["monthlyconsumptiontarget"]);

            // Only an exact zero counts as no estimate: an estimate of 0 with a target of 300
            // makes the chart use 300.
            if (estimatedKWH == 0) estimatedKWH = ConsumptionTarget; // Used estimated KWH from ConsumptionTarget in database

            ConsumptionChartBuilder ccb = new ConsumptionChartBuilder(ds, estimatedKWH, chartWidth, chartHeight, mon, yr);
            this.actualData = ccb.ActualData;
            this.estimatedData = ccb.EstimatedData;
            this.ChartUrl = ccb.ChartUrl;

            buildStats();
        }

        public ConsumptionResult(string appID, DataSet ds, double estimatedKWH, int chartWidth, int chartHeight, string selecteddate)
        {
            this.setupProperties = setupProperties.Get();
            this.applicationID = appID;
            DataRow appInfo = helpers.GetApplicationSettings(applicationID);
            this.ConsumptionTarget = Convert.ToInt32(appInfo["monthlyconsumptiontarget"]);

            if (estimatedKWH == 0) estimatedKWH = ConsumptionTarget; // Used estimated KWH from ConsumptionTarget in database

            ConsumptionChartBuilder ccb = new ConsumptionChartBuilder(ds, estimatedKWH, chartWidth, chartHeight, selecteddate);
            this.actualData = ccb.ActualData;
            this.estimatedData = ccb.EstimatedData;
            this.ChartUrl = ccb.ChartUrl;

            buildStats();
        }

        /* Stats Methods ************************************************
         * 
         *****************************************************************/

        private void buildStats()
        {
            // The settings row is fetched again because the constructors keep only the target, not
            // the row.
            DataRow appInfo = helpers.GetApplicationSettings(applicationID);

            ConsumptionResultData crd;
            // Estimated rows are paired with actual rows by position, so the estimated table needs
            // at least as many rows as the actual one, or the index below throws.
            int estRowCounter = 0;
            double prevActualValue = 0;
            double prevEstValue = 0;
            foreach (DataRow dr in this.actualData.Rows)
            {
                DataRow estRow = this.estimatedData.Rows[estRowCounter];

                crd = new ConsumptionResultData();
                DateTime date = Convert.ToDateTime(dr["days"]);
                double kwhActual = Convert.ToDouble(dr["kwh"]);
                // kwhcost1 is the price per kWh, and Carbon is the CO2 factor from setup
                // properties; both are applied to daily amounts, not to running totals.
                double appCost = Convert.ToDouble(appInfo["kwhcost1"]); 
                double carbonValue = Convert.ToDouble(this.setupProperties.Carbon);
                double estKWH =  Convert.ToDouble(estRow["kwh"]);

                // Readings are cumulative: totals 10, 25 and 31 give daily amounts of 10, 15 and
                // 6, and the first row is measured from zero.
                double actualkwhToday = (kwhActual - prevActualValue);
                double estKWHToday = (estKWH - prevEstValue);

                crd.Date = date;
                crd.ActualKWH = Math.Round(actualkwhToday, 2);
                crd.ActualCost = Math.Round(actualkwhToday * appCost, 2);
                crd.ActualCO2 = Math.Round(actualkwhToday * carbonValue, 2);

                crd.EstimatedKWH = Math.Round(estKWHToday, 2);
                crd.EstimatedCost = Math.Round(estKWHToday * appCost, 2);
                crd.EstimatedCO2 = Math.Round(estKWHToday * carbonValue, 2);

                this.ConsumptionData.Add(crd);

                prevActualValue = kwhActual;
                prevEstValue = estKWH;
                estRowCounter++;
            }            
        }
    }

    /// <summary>
    /// Holds one day of the comparison; buildStats rounds every figure to two decimals.
    /// </summary>
    public class ConsumptionResultData
    {
        public DateTime Date;
        public double ActualKWH;
        public double EstimatedKWH;
        public double ActualCost;
        public double EstimatedCost;
        public double ActualCO2;
        public double EstimatedCO2;
    }
}
