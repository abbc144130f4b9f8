/*
 * Wraps one foot-check record in a ModelValue, created empty, and tags itself with
 * CareProcess.FootCheck.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelFootCheck
    {
        public ModelFootCheck()
        {
            CareProcess = CareProcess.FootCheck;
            Details = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue Details { get; set; }
    }
}
