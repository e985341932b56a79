/*
 * Grid coordinate with an identifier and an attached GameObject, which can be copied field by
 * field.
 */
using UnityEngine;
public class Point
{
    public int x;
    public int y;
    public int _ID;
    public GameObject Block;
    public Point()
    {
        x = 0;
        y = 0;
    }

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
    /// <summary>
    /// Shares the same Block object as t rather than cloning it.
    /// </summary>
    public Point(Point t)
    {
        x = t.x;
        y = t.y;
        _ID = t._ID;
        this.Block = t.Block;
    }

}
