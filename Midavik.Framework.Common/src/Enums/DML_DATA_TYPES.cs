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
    [Description("Not set"), EnumTranslation(LangTransIds.DML_DATA_TYPES_NOTSET)]
    NOTSET = 1,
    /// <summary>
    /// Обычная строка/текст
    /// </summary>
    [Description("Text"), EnumTranslation(LangTransIds.DML_DATA_TYPES_TEXT)]
    TEXT,
    /// <summary>
    /// Имя страны
    /// </summary>
    [Description("Country"), EnumTranslation(LangTransIds.DML_DATA_TYPES_COUNTRY)]
    COUNTRY,
    /// <summary>
    /// Имя региона
    /// </summary>
    [Description("Admin_Region")]
    ADMIN_REGION,
    /// <summary>
    /// Имя города
    /// </summary>
    [Description("City"), EnumTranslation(LangTransIds.DML_DATA_TYPES_CITY)]
    CITY,
    /// <summary>
    /// Имя улицы
    /// </summary>
    [Description("Street"), EnumTranslation(LangTransIds.DML_DATA_TYPES_STREET)]
    STREET,
    /// <summary>
    /// Почтовый индекс
    /// </summary>
    [Description("Post_Code"), EnumTranslation(LangTransIds.DML_DATA_TYPES_POST_CODE)]
    POST_CODE,
    /// <summary>
    /// Целое число
    /// </summary>
    [Description("Value 12"), EnumTranslation(LangTransIds.DML_DATA_TYPES_VALUE_12)]
    VALUE_12,
    /// <summary>
    /// Значение с 2 знаками после запятой
    /// </summary>
    [Description("Value 12.05"), EnumTranslation(LangTransIds.DML_DATA_TYPES_VALUE_12_05)]
    VALUE_12_05,
    /// <summary>
    /// Процент
    /// </summary>
    [Description("%")]
    PRECENT,
    /// <summary>
    /// Дата
    /// </summary>
    [Description("Date"), EnumTranslation(LangTransIds.DML_DATA_TYPES_DATE)]
    DATE,
    /// <summary>
    /// Неделя
    /// </summary>
    [Description("Week"), EnumTranslation(LangTransIds.DML_DATA_TYPES_WEEK)]
    WEEK,
    /// <summary>
    /// Месяц
    /// </summary>
    [Description("Month"), EnumTranslation(LangTransIds.DML_DATA_TYPES_MONTH)]
    MONTH,
    /// <summary>
    /// Квартал
    /// </summary>
    [Description("Quarter"), EnumTranslation(LangTransIds.DML_DATA_TYPES_QUARTER)]
    QUARTER,
    /// <summary>
    /// Год
    /// </summary>
    [Description("Year"), EnumTranslation(LangTransIds.DML_DATA_TYPES_YEAR)]
    YEAR,
    /// <summary>
    /// Entries without EnumTranslation, such as ADMIN_REGION, have only the Description text.
    /// </summary>
    [Description("Unit Code"), EnumTranslation(LangTransIds.DML_DATA_TYPES_UNIT_CODE)]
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
