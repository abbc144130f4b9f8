/*
 * Holds a blood pressure reading as a Tuple of two ModelValue objects, created empty; ImportCSV
 * puts systolic in Item1 and diastolic in Item2.
 */
using System;
using _Scripts.Scriptables.Enums;

namespace _Scripts.Scriptables.Models
{
    public class ModelBloodPressure
    {
        public ModelBloodPressure()
        {
            CareProcess = CareProcess.BloodPressure;
            Details = new Tuple<ModelValue, ModelValue>(new ModelValue(), new ModelValue());
        }
        public CareProcess CareProcess { get; set; }
        public Tuple<ModelValue, ModelValue> Details { get; set; }
    }
}
