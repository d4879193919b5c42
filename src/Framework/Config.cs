namespace PELDEBEX.Client.Framework
{
    public static class Config
    {
        /// <summary>
        /// The display names of the item kinds, which an installation may rename.
        /// </summary>
        public static class ItemName
        {
            /// <summary>
            /// These are writable fields, not constants, so a new name takes effect for any code
            /// that reads them afterwards.
            /// </summary>
            public static string Note = "Note";
            public static string NotePlural = "Notes";
            public static string Task = "Task";
            public static string TaskPlural = "Tasks";
            /// <summary>
            /// In the paste texts of the tests, a won opportunity is named a sale.
            /// </summary>
            public static string Sale = "Sale";
            public static string SalePlural = "Sales";
            public static string Opportunity = "Opportunity";
            public static string OpportunityPlural = "Opportunities";
            public static string Estimate = "Estimate";
            public static string EstimatePlural = "Estimates";
            public static string Invoice = "Invoice";
            public static string InvoicePlural = "Invoices";
            public static string Waybill = "Waybill";
            public static string WaybillPlural = "Waybills";
            public static string Ticket = "Ticket";
            public static string TicketPlural = "Tickets";
            public static string SMS = "SMS";
            /// <summary>
            /// The plural is not the singular plus "s". Read it from here rather than building it.
            /// </summary>
            public static string SMSPlural = "SMS messages";
        }
    }
}
