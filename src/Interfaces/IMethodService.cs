/*
 * Method operations over the API: list all methods, list them by device serial, or delete one.
 */
using Melvavel.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    public interface IMethodService
    {
        Task<List<Method>> GetAllMethods();
        Task<List<Method>> GetMethodsForSpeceficDevice(string sn);
        Task DeleteMethod(string id);
    }
}
