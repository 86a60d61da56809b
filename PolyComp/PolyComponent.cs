#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using PolyClass;

#endregion

namespace PolyComp {
	// PolyComponent is a customized user control that uses
	// Scatter Plot and ConvexHull functionality.

public class PolyComponent : Control {
    //constructor sets style resource used by component.
    static PolyComponent() {
        // This makes the control look up its default style keyed by its own type instead of
        // inheriting Control's.
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(PolyComponent),
            new FrameworkPropertyMetadata(typeof(PolyComponent)));
    }

    //----------------------------VARIABLES

    List<Point> points = new List<Point>();        //creating a list of points
    Random r = new Random();                       //creating a new random object for creating random points. 
    /// <summary>
    /// An empty hull is built at startup so OnRender can call Paint before any points have been
    /// supplied.
    /// </summary>
    Polygon poly = Polygon.ConvexHull(new List<Point>()); //creating empty ConvexHull object. 
    int time1 = 0, time2 = 0;                    //create time values to measure the execution of finding the hull.
    bool autoFind = false;                       //by default the Polygon does not produce automatic updates.
    bool canAdd = false;                         //by default the Points cannot be added with the mouse.

    private Color pointColor = Color.FromArgb(255, 0, 0, 0);  //set default color for points
    private Color lineColor = Color.FromArgb(255, 0, 100, 255); //set default color for lines

    // Color properties are used to allow users to customize the colors of the PolyComp view.
    public Color PointColor {
        get { return pointColor; }            //getColor tells a designer what the color is.
                                              //allows you to visually see your choice change.
        set {                                 //allow user to change pointColor.
            pointColor = value;
            InvalidateVisual();               //refreshes your visual design.
        }
    }

    public Color LineColor {
        get { return lineColor; }
        set {
            lineColor = value;
            InvalidateVisual();
        }
    }

    // Points proporty manages the data of the scatterplot. It stores the points collection.
    // The set measures how many milliseconds it takes to perform the task.
    public List<Point> Points {
        set {
            // The list is stored by reference, so later additions or removals through this control
            // also change the caller's list.
            points = value;                                       //store value in points
            // TickCount counts in milliseconds with coarse resolution, so a fast hull on a few
            // points can report 0.
            time1 = System.Environment.TickCount;                 //record start time in milliseconds
            // This is the only place the hull is rebuilt. Adding, removing or clearing points
            // leaves poly showing the old hull until this setter runs again.
            poly = Polygon.ConvexHull(points);              //use the polygon object to manage the points data.
            time2 = System.Environment.TickCount;                 //record stop time in milliseconds.
            InvalidateVisual();                                   //force redisplay of the screen.
        }
    }
    public int TimeElapsed {
        // This is 0 until the Points setter has run, and afterwards it covers only the most recent
        // hull calculation.
        get { return time2 - time1; }
    }

    //Use AutoFind to save time when using AddRandom or NewRandom or AddWithMouseClick to see results faster.
    public bool DoAutoFind {                //setter to the autoFind boolean when true and false.
        set { autoFind = value; }
    }

    //this setter toggles whether mouse can add a point.
    //false: prevents accidental adding of new point.
    //true: allows a point to be added in the rendered drawing.
    public bool CanMouseAdd {
        set { canAdd = value; }
    }

    //-----------METHODS

    //AutoFind checks whether autofind is set to true, executing Points setter code.
    //else will just redraw the point with new data.
    public void AutoFind() {
        // With autoFind off, only the points are redrawn and the hull stays as it was until
        // FindConvexHull is called.
        if (autoFind)
            Points = points;
        else
            InvalidateVisual();
    }

     //AddRandomPoints creates random points and adds them to the list points.
        public void AddRandomPoints(Int32 count) {
            // Coordinates are scaled by the current rendered size. Before layout, ActualWidth and
            // ActualHeight are 0, so every point lands at (0,0). A count of 0 or less adds nothing
            // but still triggers AutoFind.
            for (Int32 n = 0; n < count; n++)
                points.Add(new Point(r.NextDouble() * ActualWidth, r.NextDouble() * ActualHeight));
            AutoFind();
        }
        //NewRandomPoints clears the list and creates new random points in list.
        public void NewRandomPoints(Int32 count) {
            // The same list object is cleared rather than replaced, so a list passed in through
            // Points is emptied too.
            points.Clear();
            AddRandomPoints(count);
        }

        //Find ConvexHull passes the points to the Polygon class to compute the hull.
        public void FindConvexHull() {
            Points = points;
        }

        //Render paints ellipses to represent each point in points and all the lines created in the ConvexHull algorithm.
        protected override void OnRender(DrawingContext dc) {
            base.OnRender(dc);
            // The outline takes pointColor while the fill is always black.
            Pen pen = new Pen(new SolidColorBrush(pointColor), 1.0);    //pen/brush objects are used to determine the design of the shape.
            Brush brush = Brushes.Black;                                //Pen handles the border and Brush handles the Background
            for (Int32 i = 0; i < points.Count; i++)
                dc.DrawEllipse(brush, pen, points[i], 1.0, 1.0);        //Uses windows Point object to place center of ellipse. 
            poly.Paint(pointColor, lineColor, dc);                      //Paints the hull lines.
        }

        /*
         * OnMouseDown takes the position of the click.
         * A right click on a previous point deletes it.
         * A left click adds a new point if CanAdd is true; a click exactly on an existing point adds nothing.
         * If AutoFind is true, This will automatically update the polygon screen.
         */
        protected override void OnMouseDown(MouseButtonEventArgs e) {
            Point point = e.GetPosition(this);      //get the click position relative to this control.
            // A right click removes any point within 1.5 units on both axes, a 3-by-3 box around
            // the drawn dot of radius 1.
            if ((e.RightButton == MouseButtonState.Pressed))
                for (Int32 i = 0; i < points.Count; i++)
                    if (point.X > points[i].X - 1.5 && point.X < points[i].X + 1.5)
                        if (point.Y > points[i].Y - 1.5 && point.Y < points[i].Y + 1.5)
                            points.RemoveAt(i--);
            // The button states are checked separately, so a click with both buttons down can
            // remove and add in the same event.
            if ((e.LeftButton == MouseButtonState.Pressed)) {       //when left mouse click
                bool pointThere = false;
                for (Int32 i = 0; i < points.Count; i++)
                    if (points[i].X == point.X)
                        if (points[i].Y == point.Y) {
                            // Only this click adds nothing; later clicks elsewhere add as before.
                            pointThere = true;
                            break;
                        }
                if (canAdd && !pointThere)                          //if no point when mouse clicked then add the point.
                    points.Add(point);        //adds the point.
            }
            // This runs after every mouse press, even when no point changed.
            AutoFind();
            base.OnMouseDown(e);
        }
    } //ends PolyComponent class
} //ends namespace
