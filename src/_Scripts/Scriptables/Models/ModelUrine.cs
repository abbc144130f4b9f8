/*
 * Groups the ACR and albumin readings as empty ModelValue objects tagged with CareProcess.Urine,
 * ready for the importer to fill.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelUrine
    {
        public ModelUrine()
        {
            CareProcess = CareProcess.Urine;
            ACR = new ModelValue();
            Albumin = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue ACR { get; set; }
        public ModelValue Albumin { get; set; }
    }
}
