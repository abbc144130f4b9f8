/*
 * On Start, plays the serialized clip through the AudioSystem singleton, then runs the base start;
 * ExecuteMove only calls the base.
 */
using UnityEngine;

namespace _Scripts.Units.Heroes
{
    public class Man : HeroUnitBase
    {
        [SerializeField] private AudioClip _someSound;
        private void Start()
        {
            AudioSystem.Instance.PlaySound(_someSound, 1);
            base.Start();
        }
        public override void ExecuteMove()
        {
            base.ExecuteMove();
        }
    }
}
