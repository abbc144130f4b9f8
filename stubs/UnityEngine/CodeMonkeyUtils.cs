// Stand-in for CodeMonkey's utilities (CodeMonkey.Utils): the one helper DiabetesEight calls.
using UnityEngine;

namespace CodeMonkey.Utils
{
    public static class UtilsClass
    {
        /// <summary>
        /// The mouse's position in the world, on the z = 0 plane.
        /// </summary>
        public static Vector3 GetMouseWorldPosition()
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0;
            return position;
        }
    }
}
