// The type of Wipe's unused field myBezier: nothing reads or sets a curve.
public class Bezier
{
}
