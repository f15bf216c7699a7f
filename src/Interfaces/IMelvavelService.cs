using Melvavel.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melvavel.Interfaces
{
    /// <summary>
    /// UpdateMelvavelDevice returns no result; failures surface as exceptions.
    /// </summary>
    public interface IMelvavelService
    {
        Task<List<MelvavelDevice>> GetMelvavelDevices();
        Task UpdateMelvavelDevice(MelvavelDevice device);
	}
}
