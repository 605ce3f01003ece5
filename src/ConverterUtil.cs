/// <summary>
/// Scales an integer by a whole-number percentage and truncates toward zero, so 50 percent of 7
/// gives 3.
/// </summary>
public static class ConverterUtil {
    public static int MultiplyWithIntegerPercentage(int value ,int percentage) {
        return (int)(((float)percentage/100)* value);
    }
}
