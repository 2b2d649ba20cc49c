/*
 * Formula kinds run from NoFormula, the value 0 and the default, through built-in kinds to seven
 * custom slots. Members take implicit values in order, so inserting one shifts every later value.
 */
namespace GARTENO.Model {
    public enum FormulaType {
        NoFormula,
        LuxA,
        LuxB,
        Anemometer,
        Humidity,
        Degrees10To35,
        Degrees0To50,
        G43111120,
        BsiTemana,
        CustomFormula1,
        CustomFormula2,
        CustomFormula3,
        CustomFormula4,
        CustomFormula5,
        CustomFormula6,
        CustomFormula7
    }
}
