public class MyLine
{
    public Point p1;
    public Point p2;
    /// <summary>
    /// Keeps references to both points, so later changes to them show here.
    /// </summary>
    public MyLine(Point p1, Point p2)
    {
        this.p1 = p1;
        this.p2 = p2;
    }
}
