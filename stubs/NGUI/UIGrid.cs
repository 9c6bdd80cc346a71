// Stand-in for NGUI 3.x: UIGrid, laying out its active children as UITable does.
public class UIGrid : UITable
{
}
