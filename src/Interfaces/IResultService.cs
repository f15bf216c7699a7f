/*
 * Result operations: list all results or those for one device, delete one, and request a report
 * with success returned as a bool.
 */
using Melvavel.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    public interface IResultService
    {
        Task<List<Result>> GetAllResults();
        Task<List<Result>> GetResultsForSpecficDevice(string sn);
        Task<bool> GenerateReport(ReportParameters report);
        Task DeleteResult(string id);
    }
}
