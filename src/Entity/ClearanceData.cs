/*
 * Data holders with no behaviour. ClearanceData keeps a list of lpstMinClearance records. Each
 * record pairs an int index and a float height with six point objects; these are of six distinct
 * types but share the same eight members (file and point ids, curveRadius, position, height, value
 * and two offsets). The four-member classes at the end (MinLineSpacingLeft through MinNetHeight)
 * likewise share one shape: a value, a mileage position and two ids.
 */
using System.Collections.Generic;


namespace WordEngineDLL.Entity
{
    public class ClearanceData
    {
        /// <summary>
        /// This is a public field rather than a property. Newtonsoft.Json still serializes public
        /// fields by default, but any mapper that reads only properties will skip it.
        /// </summary>
        public List<lpstMinClearance> lpstMinClearanceData;
    }

    public class lpstMinClearance
    {
        public int indexID { get; set; }
        /// <summary>
        /// height is a float while the point classes use double, so this value keeps only about
        /// seven significant digits.
        /// </summary>
        public float height { get; set; }
        public straightValLeft straightValLeft { get; set; }
        public straightValRight straightValRight { get; set; }
        public curveLeftValueLeft curveLeftValueLeft { get; set; }
        public curveLeftValueRight curveLeftValueRight { get; set; }
        public curveRightValueLeft curveRightValueLeft { get; set; }
        public curveRightValueRight curveRightValueRight { get; set; }
    }
    /// <summary>
    /// 左侧直线点位
    /// </summary>
    public class straightValLeft
    {
        /// <summary>
        /// fileId and pointID are ints. The six point classes are separate types, so a value of one
        /// cannot be assigned to a member typed as another, even though their members match.
        /// </summary>
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }

    /// <summary>
    /// 右侧直线点位
    /// </summary>
    public class straightValRight
    {
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }
    /// <summary>
    /// 左侧曲线左向点位
    /// </summary>
    public class curveLeftValueLeft
    {
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }
    /// <summary>
    /// 左侧曲线右向点位
    /// </summary>
    public class curveLeftValueRight
    {
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }

    /// <summary>
    /// 右侧曲线左向点位
    /// </summary>
    public class curveRightValueLeft
    {
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }
    /// <summary>
    /// 右侧曲线右向点位
    /// </summary>
    public class curveRightValueRight
    {
        public int fileId { get; set; }
        public int pointID { get; set; }
        public double curveRadius { get; set; }
        public double pointPos { get; set; }
        public double pointHeight { get; set; }
        public double pointVal { get; set; }
        public double lOffsetVal { get; set; }
        public double vOffsetVal { get; set; }
    }

    public class MinLineSpacingLeft
    {
        public double dataVal { get; set; }
        /// <summary>
        /// This member is named fieldId, not fileId as in the point classes, so name-based mapping
        /// treats the two as different keys.
        /// </summary>
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }

    public class MinLineSpacingRight
    {
        public double dataVal { get; set; }
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }

    public class MinCurveRadius
    {
        public double dataVal { get; set; }
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }

    public class MaxSuperElevation
    {
        public double dataVal { get; set; }
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }

    public class MinContactHeight
    {
        public double dataVal { get; set; }
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }

    public class MinNetHeight
    {
        public double dataVal { get; set; }
        public int fieldId { get; set; }
        public double milePos { get; set; }
        public int pointID { get; set; }
    }
}
