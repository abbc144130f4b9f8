/*
 * Groups three cholesterol ModelValue slots, the main reading, QRISK and LDL, each created empty
 * so ImportCSV can set their fields directly without null checks.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelCholesterol
    {
        public ModelCholesterol()
        {
            CareProcess = CareProcess.Cholesterol;
            Details = new ModelValue();
            QRISK = new ModelValue();
            LDL = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue Details { get; set; }
        public ModelValue QRISK { get; set; }
        public ModelValue LDL { get; set; }
    }
}
