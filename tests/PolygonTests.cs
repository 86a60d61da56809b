using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using PolyClass;
using Xunit;

// One class: the hull's state in MiniCircle is static, so these tests must not run side by side.
public class PolygonTests
{
    static List<Point> Outline(Polygon polygon)
    {
        // Paint needs PresentationCore, which Mono lacks, so the outline is read from its field.
        FieldInfo hull = typeof(Polygon).GetField("hull", BindingFlags.NonPublic | BindingFlags.Instance);
        return (List<Point>)hull.GetValue(polygon);
    }

    [Fact]
    public void ConvexHullWrapsTheCornersFromTheLowestPoint()
    {
        // (10,1)-(10,9) is a vertical edge, and (4,4) is given twice.
        var points = new List<Point> {
            new Point(2, 3), new Point(10, 1), new Point(0, 8), new Point(4, 4),
            new Point(10, 9), new Point(4, 4), new Point(5, 6), new Point(1, 0) };

        List<Point> outline = Outline(Polygon.ConvexHull(points));

        Assert.Equal(new[] { new Point(1, 0), new Point(10, 1), new Point(10, 9), new Point(0, 8), new Point(1, 0) }, outline);
        Assert.Equal(7, points.Count);

        // (2,0) lies on the lowest edge and comes first; (0,2) lies on the vertical edge.
        points = new List<Point> {
            new Point(2, 0), new Point(0, 0), new Point(4, 0), new Point(0, 2), new Point(0, 4), new Point(3, 3) };

        outline = Outline(Polygon.ConvexHull(points));

        Assert.Equal(new[] { new Point(0, 0), new Point(4, 0), new Point(3, 3), new Point(0, 4), new Point(0, 0) }, outline);
    }

    [Fact]
    public void FewerThanThreeDistinctPointsGiveNoOutline()
    {
        var points = new List<Point> { new Point(1, 1), new Point(5, 2), new Point(1, 1) };

        Assert.Empty(Outline(Polygon.ConvexHull(points)));
    }
}
