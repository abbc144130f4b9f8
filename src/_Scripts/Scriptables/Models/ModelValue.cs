/*
 * One dated, coded reading: Value is compared with LowerRange and UpperRange to pick the Indicator
 * colour, which ImportCSV turns into risk points.
 */
using _Scripts.Scriptables.Enums;
using System;
using UnityEngine;

namespace _Scripts.Scriptables.Models
{
    public class ModelValue
    {
        public CareProcess CareProcess { get; set; }
        public DateTime Date { get; set; }
        public string Term { get; set; }
        public string DescriptionID { get; set; }
        public float Value { get; set; }
        public float LowerRange { get; set; }
        public float UpperRange { get; set; }
        public Color Indicator { get; set; }
    }
}
