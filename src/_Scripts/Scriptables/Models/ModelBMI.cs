/*
 * Wraps one BMI reading in a ModelValue and tags itself with CareProcess.BMI from construction.
 */
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelBMI
    {
        public ModelBMI()
        {
            CareProcess = CareProcess.BMI;
            Details = new ModelValue();
        }
        public CareProcess CareProcess { get; set; }
        public ModelValue Details { get; set; }
    }
}
