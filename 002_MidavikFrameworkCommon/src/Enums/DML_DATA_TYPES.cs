using System.ComponentModel;
using Midavik.Framework.LangTransRes;

namespace Midavik.Framework.Common.Enums
{
  /// <summary>
  /// Тип данных объекта БД, размещаемой на слое
  /// </summary>
  public enum DML_DATA_TYPES
  {
    /// <summary>
    /// Пока не задано явно
    /// </summary>
    [Description("Not set"), EnumTranslation(LangTransIds.DataType_NotSet)]
    NOTSET = 1,
    /// <summary>
    /// Обычная строка/текст
    /// </summary>
    [Description("Text"), EnumTranslation(LangTransIds.DataType_Text)]
    TEXT,
    /// <summary>
    /// Имя страны
    /// </summary>
    [Description("Country"), EnumTranslation(LangTransIds.DataType_Country)]
    COUNTRY,
    /// <summary>
    /// Имя региона
    /// </summary>
    [Description("Admin_Region")]
    ADMIN_REGION,
    /// <summary>
    /// Имя города
    /// </summary>
    [Description("City"), EnumTranslation(LangTransIds.DataType_City)]
    CITY,
    /// <summary>
    /// Имя улицы
    /// </summary>
    [Description("Street"), EnumTranslation(LangTransIds.DataType_Street)]
    STREET,
    /// <summary>
    /// Почтовый индекс
    /// </summary>
    [Description("Post_Code"), EnumTranslation(LangTransIds.DataType_PostCode)]
    POST_CODE,
    /// <summary>
    /// Целое число
    /// </summary>
    [Description("Value 12"), EnumTranslation(LangTransIds.DataType_Value_12)]
    VALUE_12,
    /// <summary>
    /// Значение с 2 знаками после запятой
    /// </summary>
    [Description("Value 12.05"), EnumTranslation(LangTransIds.DataType_Value_12_05)]
    VALUE_12_05,
    /// <summary>
    /// Процент
    /// </summary>
    [Description("%")]
    PRECENT,
    /// <summary>
    /// Дата
    /// </summary>
    [Description("Date"), EnumTranslation(LangTransIds.DataType_Date)]
    DATE,
    /// <summary>
    /// Неделя
    /// </summary>
    [Description("Week"), EnumTranslation(LangTransIds.DataType_Week)]
    WEEK,
    /// <summary>
    /// Месяц
    /// </summary>
    [Description("Month"), EnumTranslation(LangTransIds.DataType_Month)]
    MONTH,
    /// <summary>
    /// Квартал
    /// </summary>
    [Description("Quarter"), EnumTranslation(LangTransIds.DataType_Quarter)]
    QUARTER,
    /// <summary>
    /// Год
    /// </summary>
    [Description("Year"), EnumTranslation(LangTransIds.DataType_Year)]
    YEAR,
    /// <summary>
    /// Entries without EnumTranslation, such as ADMIN_REGION, have only the Description text.
    /// </summary>
    [Description("Unit Code"), EnumTranslation(LangTransIds.DataType_Unit_Code)]
    UNIT_CODE,
    /// <summary>
    /// Долгота в WGS84
    /// </summary>
    [Description("wgs84_long")]
    WGS84_LONG,
    /// <summary>
    /// Широта в WGS84
    /// </summary>
    [Description("wgs84_lat")]
    WGS84_LAT,
    /// <summary>
    /// Скрытая строка
    /// </summary>
    [Description("HiddenString")]
    HIDDEN_STRING
  }
}
