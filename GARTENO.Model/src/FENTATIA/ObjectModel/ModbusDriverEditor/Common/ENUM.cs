/*
 * Small enumerations for the Modbus driver editor, where Description attributes carry display text
 * that the numeric values do not.
 */
using System.ComponentModel;

namespace FENTATIA.ObjectModel.ModbusDriverEditor.Common
{
    /// <summary>
    /// Members are numbered 0 to 17 in rising rate order, so the number is only an index and the
    /// rate exists only in the Description text; BR9600, for example, is 7, not 9600.
    /// </summary>
    public enum BaudRateEnum
    {
        [Description("110")]
        BR110= 0,

        [Description("150")]
        BR150= 1,

        [Description("300")]
        BR300 = 2,

        [Description("600")]
        BR600 = 3,

        [Description("1200")]
        BR1200 = 4,

        [Description("2400")]
        BR2400 = 5,

        [Description("4800")]
        BR4800 = 6,

        [Description("9600")]
        BR9600 = 7,

        [Description("14400")]
        BR14400 = 8,

        [Description("19200")]
        BR19200 = 9,

        [Description("28800")]
        BR28800 = 10,

        [Description("38400")]
        BR38400 = 11,

        [Description("57600")]
        BR57600 = 12,

        [Description("76800")]
        BR76800 = 13,

        [Description("115200")]
        BR115200 = 14,

        [Description("128000")]
        BR12800 = 15,

        [Description("230400")]
        BR230400 = 16,

        [Description("256000")]
        BR256000 = 17
    }

    /// <summary>
    /// If a word is two bytes, the values equal the size in bytes: 1, 2 and 4.
    /// </summary>
    public enum ADDRESS_TYPE
    {
        [Description("1 byte")]
        BYTE = 1,
        [Description("1 word")]
        WORD = 2,
        [Description("2 words")]
        DOUBLEWORD = 4
    }

    public enum CategoryType
    {
        SUM,
        SYSTEM,
        METER
    }

    public enum ConnectionType
    {
        MAIN,
        WORK
    }
}
