/*
 * Wraps one HbA1c reading in a ModelValue, created empty, and tags itself with CareProcess.Hba1C.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelHBA1C
    {
        public ModelHBA1C()
        {
            CareProcess = CareProcess.Hba1C;
            Details = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue Details { get; set; }
    }
}
