/*
 * Groups the two renal readings, eGFR and creatinine, as empty ModelValue objects tagged with
 * CareProcess.Renal so the importer can fill them in place.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelRenal
    {
        public ModelRenal()
        {
            CareProcess = CareProcess.Renal;
            EGFR = new ModelValue();
            Creatinine = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue EGFR { get; set; }
        public ModelValue Creatinine { get; set; }
    }
}
