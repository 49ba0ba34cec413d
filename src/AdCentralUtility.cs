/*
 * Supplies JSON text that assigns an ad source to each cascade and stack slot, either the fixed
 * fallback naming Unity everywhere or text built for a single given source.
 */
using System.Text;

public struct AdCentralUtility
{
    // fallback json
    public static string Fallback = "{\r\n        \"Cascade1\":{\"Stack Order\":\"Unity\"},\r\n        \"Cascade2\":{\"Stack Order\":\"Unity\"},\r\n        \"Cascade3\":{\"Stack Order\":\"Unity\"},\r\n\r\n        \"StackPos1\":{\"Stack Order\":\"Unity\"},\r\n        \"StackPos2\":{\"Stack Order\":\"Unity\"},\r\n        \"StackPos3\":{\"Stack Order\":\"Unity\"},\r\n        \"StackPos4\":{\"Stack Order\":\"Unity\"},\r\n        \"StackPos5\":{\"Stack Order\":\"Unity\"}\r\n    }";

    /// <summary>
    /// Writes only Cascade1, Cascade2, StackPos1 and StackPos2, each with "Stack Order" set to
    /// adSource, and leaves the comma off the last entry.
    /// </summary>
    public static string OverrideJsonForOneAdSource(string adSource)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("{");                                         
        sb.Append("\"Cascade1\": {\"Stack Order\": \"");
        sb.Append(adSource);
        sb.AppendLine("\"}, ");
        sb.Append("\"Cascade2\": {\"Stack Order\": \"");
        sb.Append(adSource);
        sb.AppendLine("\"}, ");
        sb.Append("\"StackPos1\": {\"Stack Order\": \"");
        sb.Append(adSource);
        sb.AppendLine("\"}, ");
        sb.Append("\"StackPos2\": {\"Stack Order\": \"");
        sb.Append(adSource);
        sb.AppendLine("\"}");
        sb.AppendLine("}");

        return sb.ToString();
    }
}
