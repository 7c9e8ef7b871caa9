/*
 * Declares the set of bend modes as one enum, grouped as classic runner, planet and cylinder,
 * universal and 2D, horizontal and vertical spirals, and a final set of direction names.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace VacuumShaders.CurvedWorld
{
        public enum BEND_TYPE
        {
            /// <summary>
            /// Unknown is pinned at -1, outside the sequence, so the next member starts at 0.
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// Values follow declaration order, so this is 0 and Little_Planet is 4; inserting or
            /// reordering members renumbers everything after.
            /// </summary>
            Classic_Runner_Axis_X_Positive,
            Classic_Runner_Axis_X_Negative,
            Classic_Runner_Axis_Z_Positive,
            Classic_Runner_Axis_Z_Negative,

            Little_Planet,
            Cylindrical_Tower_Axis_X,
            Cylindrical_Tower_Axis_Z,
            Cylindrical_Rolloff_Axis_X,
            Cylindrical_Rolloff_Axis_Z,

            Universal,
            Perspective2D,

            Spiral_Horizontal_Axis_X_Positive,
            Spiral_Horizontal_Axis_X_Negative,
            Spiral_Horizontal_Axis_Z_Positive,
            Spiral_Horizontal_Axis_Z_Negative,
            Spiral_Horizontal_Double_Axis_X,
            Spiral_Horizontal_Double_Axis_Z,
            Spiral_Horizontal_Rolloff_Axis_X,
            Spiral_Horizontal_Rolloff_Axis_Z,

            Spiral_Vertical_Axis_X_Positive,
            Spiral_Vertical_Axis_X_Negative,
            Spiral_Vertical_Axis_Z_Positive,
            Spiral_Vertical_Axis_Z_Negative,
            Spiral_Vertical_Double_Axis_X,
            Spiral_Vertical_Double_Axis_Z,
            Spiral_Vertical_Rolloff_Axis_X,
            Spiral_Vertical_Rolloff_Axis_Z,

            /// <summary>
            /// Counting continues here, so upDownLeftRight is 27 and leftRightCurvature is 33.
            /// </summary>
            upDownLeftRight,
            upDownLeft,
            upDownRight,
            upDown,
            leftRight,
            upDownCurvature,
            leftRightCurvature
        }
}
