/*
 * Describes a line-drawing surface. Callers plot primitives such as lines, arrows, circles,
 * squares, boxes, splines, bars and meshes, mostly at world-space Vector3 positions and in some
 * overloads at screen-space Vector2 points. Callers can attach UI feedback to the latest plot or
 * to a shape, and the surface offers Render, a GUI entry point taking a tip display, and Reset.
 * IVectorLines groups three such surfaces, named Current, VL2DScreen and SAILS, and forwards GUI
 * entry with a tip display.
 */
using System;
using System.Runtime.CompilerServices;
using SeltaVel.Core.AssetReadWrite.Obj;
using SeltaVel.Core.Geometry;
using UnityEngine;

namespace SeltaVel.Core.Drawing
{
    public interface IVectorLineWrapper
    {
        void AddUiFeedbackForShape(IUiInstructionForShape instruction);

        /// <summary>
        /// Unlike most drawing calls here, this one returns an int. dashLength, spaceToDash and
        /// offset shape the dash pattern between the two world points.
        /// </summary>
        int MovingDashedLine( Vector3 gp1, Vector3 gp2, Color color, float width, float dashLength, float spaceToDash, float offset );

        /// <summary>
        /// This overload takes screen-space Vector2 points, and the next takes world-space Vector3
        /// points. Both default to width 2 and registerAsANewRequest true.
        /// </summary>
        void Line( Vector2 sp1, Vector2 sp2, Color color, float width = 2f, bool registerAsANewRequest = true );

        void Line( Vector3 gp1, Vector3 gp2, Color color, float width = 2f, bool registerAsANewRequest = true );


        void Cross( Vector3 gp, Quaternion rotation, float scalar, Color color, float width );

        /// <summary>
        /// One overload takes a ready IUiInstruction. The other builds feedback from tooltip text,
        /// hover, left-press and right-press actions and a tip. Both take an optional world-space
        /// centre.
        /// </summary>
        void AddUiFeedbackForTheLastPlot( IUiInstruction instruction, Vector3? gpOfCentre );

        void AddUiFeedbackForTheLastPlot( String tooltipString, Action fnOnMouseOver, Action fnOnPress,
            Action fnOnPressRightClick, IToolTip tip, Vector3? gpOfCentre );

        void SectorMarker( Vector3 gp, Quaternion r, float size, Color color, int width );

        /// <summary>
        /// Defaults are width 2 and 20 segments.
        /// </summary>
        void Circle( Vector3 gp, float radius, Color color, Vector3 up, float width = 2f, int circleSegments = 20 );

        void ArrowHead( Vector3 p, Quaternion arrowOrientation, float arrowLength, Color color, float width );

        void SplineCurve( Vector3[] positions, Color color, int width = 1 );

        /// <summary>
        /// This is the same as the overload above, with an extra fnColor function from float to
        /// float.
        /// </summary>
        void SplineCurve( Vector3[] positions, Color color, Func<float, float> fnColor, int width = 1 );

        void PlusBox( Vector3 gp, Quaternion r, float size, Color color, int width = 1 );

        /// <summary>
        /// Three Square overloads take an IBoundingBox, a position and size, or a position,
        /// rotation and size.
        /// </summary>
        void Square( IBoundingBox box, Color color, float width );

        void Square( Vector3 p, float size, Color color, float width );

        void Square( Vector3 p, Quaternion rotationOfUpDownLeftRightSquare, float size, Color color, float width );

        void Box( IBoundingBox box, Color color, float width );

        void BoxCorners( IBoundingBox box, Color color, float width, float cornerSize = 10f );

        void TradeButton( Vector3 p, Quaternion r, float s, Color color, int width );

        void Letter( Vector2[] lines, Vector3 paperPosition, Quaternion paperOrientation, float size, Color color,
            int width );

        void Point( Vector3 gp, Color color, float width = 2f );

        void TargetBox( Vector3 position );

        void TargetBox( Vector3 position, Quaternion rotation, Color color, float a = 10f );

        void Pin( Vector3 p, Quaternion r, float s, Color color, int width );

        /// <summary>
        /// dashMod and width both default to 1.
        /// </summary>
        void Data( Vector3[] points, Color color, int dashMod = 1, int width = 1 );

        void Arrow( Vector3 p1, Vector3 p2, Color color, float width, bool registerAsANewRequest = true,
            float arrowTipLength = 2f );

        void Arrow( Vector2 p1, Vector2 p2, Color color, float width );

        void OnGuiEntry( ITipDisplay tipDisplay );

        void Render( bool threeD = false );

        void Reset( bool deactivateLine = false );


        

        /// <summary>
        /// The horizontal and vertical bar variants share parameters and both return a float. scale
        /// and scaleLength default to 5, and fillLineWidthFactor defaults to 1.
        /// </summary>
        float AddBar( Vector3 position, float s, float h, float fillFraction, Color innerColor, Color outerColor,
            float procurement, float scale = 5f, float scaleLength = 5f, float fillLineWidthFactor = 1f );

        float AddBarVert( Vector3 position, float s, float h, float fillFraction, Color innerColor,
            Color outerColor, float procurement, float scale = 5f, float scaleLength = 5f,
            float fillLineWidthFactor = 1f );

        void AltitudeStick( Vector3 position, Color color, float width, float size = 2f, float groundLevel = 0f );

        void AddHealthBar( Vector3 p, float s, float fillFraction, Color innerColor, Color outerColor );

        void Order( Vector3 orderPosition, Quaternion orderRotation, Vector3 currentPosition, Color color, float width );


        /// <summary>
        /// There are three BoundingBox overloads: a position and rotation with two size vectors, an
        /// IBoundingBox, or two corner vectors.
        /// </summary>
        void BoundingBox( Vector3 gp, Quaternion r, Vector3 mSize, Vector3 MSize, Color color, float width );

        void BoundingBox( IBoundingBox box, Color color, float width );

        void BoundingBox( Vector3 m, Vector3 M, Color color, float width );

        /// <summary>
        /// localScale defaults to new Vector3(), which is all zeros.
        /// </summary>
        void DrawMesh( ISafeMesh mesh, Vector3 globalPosition, Quaternion globalRotation, Vector3 localScale = new Vector3() );

        void RotationArrows( Vector3 pos, Vector3 current, Vector3 ideal, Color color, int width, float index );
    }

    public interface IVectorLines {
        IVectorLineWrapper Current { get; }

        IVectorLineWrapper VL2DScreen { get; }

        IVectorLineWrapper SAILS { get; }

        void OnGuiEntry( ITipDisplay tipDisplay );
    }
}
