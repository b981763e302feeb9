/*
 * Fixed numeric codes for control kinds. The values have gaps such as 113, 115–117 and 120–121, so
 * they cannot be used as contiguous indexes.
 */
namespace DataDynamics.ActiveReports.Wizard
{
    enum ControlID
    {
        Label = 100,
        Rectangle = 101,
        Line = 102,
        Image = 103,
        CommandButton = 104,
        OptionButton = 105,
        CheckBox = 106,
        OptionGroup = 107,
        BoundObjectFrame = 108,
        TextBox = 109,
        ListBox = 110,
        ComboBox = 111,
        Subform = 112,
        ObjectFrame = 114,
        PageBreak = 118,
        CustomControl = 119,
        ToggleButton = 122,
        TabCtl = 123,
        Page = 124
    }
}
