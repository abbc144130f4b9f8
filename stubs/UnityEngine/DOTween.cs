// Stand-in for DOTween (DG.Tweening): the move tween that DiabetesEight's figures use, stepped by
// the engine stand-in's frames.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Move> _moves = new List<Move>();

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            if (_moves.Capacity < tweenersCapacity) _moves.Capacity = tweenersCapacity;
        }

        internal static void Add(Move move) => _moves.Add(move);

        /// <summary>
        /// Moves each transform in a straight line; a finished tween, or one whose object has left
        /// the scene, is dropped.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Move move in _moves.ToArray())
            {
                move.Elapsed += deltaTime;
                float t = move.Elapsed >= move.Duration ? 1 : move.Elapsed / move.Duration;
                Vector3 position = move.From + (move.To - move.From) * t;
                move.Target.position = move.Snapping ? new Vector3((float)System.Math.Round(position.x), (float)System.Math.Round(position.y), (float)System.Math.Round(position.z)) : position;
                if (t >= 1 || !Runtime.Objects.Contains(move.Target.gameObject)) _moves.Remove(move);
            }
        }

        internal static void Clear() => _moves.Clear();
    }

    internal class Move
    {
        public Transform Target;
        public Vector3 From;
        public Vector3 To;
        public float Duration;
        public float Elapsed;
        public bool Snapping;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the transform from where it is now to endValue over duration seconds of frames.
        /// </summary>
        public static void DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            DOTween.Add(new Move { Target = target, From = target.position, To = endValue, Duration = duration, Snapping = snapping });
        }
    }
}
