/*
 * Declares a type with no members; its constructor does nothing.
 */
namespace Melvavel.Models
{
    public class PumpCommand
    {
        public PumpCommand()
        {
        }
    }
}
