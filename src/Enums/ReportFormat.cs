/*
 * Report output formats; values follow declaration order from zero, so appending a member keeps
 * existing numbers.
 */
namespace Melvavel.Enums
{
    public enum ReportFormat
    {
        AssembledReport,
        CsvReport,
        SecuredPDF,
        TripPdfReport,
        TripCsvReport,
        MelvavelPdfReport,
        MelvavelCsvReport,
        PumpPdfReport
    }
}
