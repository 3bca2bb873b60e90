/*
 * Two static lookup tables decide which columns are hidden in which report tables. The first maps
 * a tab name to the Ids of that tab's tables, and the second maps each table Id to the column
 * names to hide in it. To resolve a tab, take its Guid list from the first table and look up each
 * Guid in the second. For example, "По персонал/тип" gives two Ids, which map to ten and two
 * column names. Every Guid in the first table is also a key in the second, so that chain never
 * misses. Both tables are filled once, when the class is first used.
 */
using System;
using System.Collections.Generic;

namespace Ixvonex.Reports
{
    /// <summary>
    /// Holds only static fields, so it is never meant to be instantiated. Both dictionaries are
    /// built by collection initializers in the type initializer. A repeated key, or a Guid string
    /// that cannot be parsed, would throw there and make every later access to the class fail. The
    /// readonly modifier only stops the fields from being reassigned, so the dictionaries and lists
    /// can still be changed by any caller in the assembly.
    /// </summary>
    class Constants
    {
        // Для определенных вкладок по Id таблиц необходимо скрывать определенные колонки. Формат: Имя вкладки, таблица, список колонок к скрытию
        public static readonly Dictionary<string, List<Guid>> _tabsTablesToHideForM1M2 = new Dictionary<string, List<Guid>>
                                                                                   {
                                                                                       {"По месяцам", new List<Guid> 
                                                                                           {
                                                                                                new Guid("11a9e158-140b-41b2-9afd-9c1c225a7b9b")
                                                                                           }
                                                                                       },
                                                                                       {"По персонал/тип", new List<Guid>
                                                                                           {
                                                                                               new Guid("a7e6fb3b-cc65-4a02-b60c-173ba134db61"), // Факт за дату
                                                                                               new Guid("f8f352f1-8e95-4999-97e4-4d1e4db37bfe")
                                                                                           }
                                                                                       },
                                                                                       {"По персонал/кластер", new List<Guid>
                                                                                           {
                                                                                               new Guid("7d972ea3-4374-49a8-9a7f-b18a6f843067"),
                                                                                               new Guid("ed05906a-1baf-4bc3-a87c-943c4822e45d"), 
                                                                                               new Guid("3da32c30-deef-43bb-9828-a3c674034c80"),
                                                                                               new Guid("400740b2-3482-430e-820d-cd42b371e8a6"), 
                                                                                               new Guid("0c655ec7-e343-4233-b8b9-9c23831322f6"), 
                                                                                               new Guid("a46b0b0c-d144-4111-ae36-5712a695544f")
                                                                                           }
                                                                                       },
                                                                                       {"Оборудование по кластерам", new List<Guid>
                                                                                           {
                                                                                               new Guid("a57f3e89-d7f5-4888-aaf4-291e0708a12e")
                                                                                           }
                                                                                       },
                                                                                       {"ТТ по кластерам", new List<Guid>
                                                                                           {
                                                                                               new Guid("9ead8838-1609-46a4-9adc-894b0785c600")
                                                                                           }
                                                                                       }
                                                                                   };

        /// <summary>
        /// Keys are table Ids and values are the column names to hide in that table. Several tables
        /// share identical lists, such as the four warehouse and not-on-route columns. Names mix
        /// Russian headers with English identifiers such as "equipmentInWarehouse", so each must be
        /// written exactly as the table names its column. String comparison by the list's default
        /// comparer is case-sensitive. To hide a new column, add its name to the list for its
        /// table's Guid. To cover a new table, add its Guid both here and under its tab in the
        /// first dictionary.
        /// </summary>
        public static readonly Dictionary<Guid, List<string>> _tablesColumnsToHideForM1M2 = new Dictionary<Guid, List<string>>
                                                                                     {
                                                                                         // На вкладке "По месяцам" в таблице "mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("11a9e158-140b-41b2-9afd-9c1c225a7b9b"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Факт: Кол-во оборудования в ТТ не на маршруте",
                                                                                                     "Факт: Кол-во оборудования на складе"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/тип" в таблице fact по дате"mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("a7e6fb3b-cc65-4a02-b60c-173ba134db61"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Кол-во оборудования на складе: Small",
                                                                                                     "Кол-во оборудования на складе: Medium",
                                                                                                     "Кол-во оборудования на складе: Large",
                                                                                                     "Кол-во оборудования на складе: Барный ХШ",
                                                                                                     "Кол-во оборудования на складе: Total",
                                                                                                     "Кол-во оборудования не на маршруте: Small",
                                                                                                     "Кол-во оборудования не на маршруте: Medium",
                                                                                                     "Кол-во оборудования не на маршруте: Large",
                                                                                                     "Кол-во оборудования не на маршруте: Барный ХШ",
                                                                                                     "Кол-во оборудования не на маршруте: Total"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/тип" в таблице "Факт" скрываем колонки
                                                                                         {
                                                                                             new Guid("f8f352f1-8e95-4999-97e4-4d1e4db37bfe"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "equipmentInWarehouse",
                                                                                                     "eguipmentInTTNotOnRote"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("7d972ea3-4374-49a8-9a7f-b18a6f843067"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Оборудование на складе",
                                                                                                     "Оборудование на складе %",
                                                                                                     "Оборудование в ТТ не на маршруте",
                                                                                                     "Оборудование в ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("ed05906a-1baf-4bc3-a87c-943c4822e45d"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Оборудование на складе",
                                                                                                     "Оборудование на складе %",
                                                                                                     "Оборудование в ТТ не на маршруте",
                                                                                                     "Оборудование в ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "Факт" скрываем колонки
                                                                                         {
                                                                                             new Guid("3da32c30-deef-43bb-9828-a3c674034c80"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Оборудование на складе",
                                                                                                     "Оборудование на складе %",
                                                                                                     "Оборудование в ТТ не на маршруте",
                                                                                                     "Оборудование в ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("400740b2-3482-430e-820d-cd42b371e8a6"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "ТТ склада",
                                                                                                     "ТТ склада %",
                                                                                                     "ТТ не на маршруте",
                                                                                                     "ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "mm.TipaData" скрываем колонки
                                                                                         {
                                                                                             new Guid("0c655ec7-e343-4233-b8b9-9c23831322f6"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "ТТ склада",
                                                                                                     "ТТ склада %",
                                                                                                     "ТТ не на маршруте",
                                                                                                     "ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "По персонал/кластер" в таблице "Факт" скрываем колонки
                                                                                         {
                                                                                             new Guid("a46b0b0c-d144-4111-ae36-5712a695544f"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "ТТ склада",
                                                                                                     "ТТ склада %",
                                                                                                     "ТТ не на маршруте",
                                                                                                     "ТТ не на маршруте %"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "Оборудование по кластерам" в таблице "Факт" скрываем колонки
                                                                                         {
                                                                                             new Guid("a57f3e89-d7f5-4888-aaf4-291e0708a12e"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Warehouse # coolers doors",
                                                                                                     "Warehouse % of Group",
                                                                                                     "Not on the route # coolers doors",
                                                                                                     "Not on the route % of Group"
                                                                                                 }
                                                                                         },
                                                                                         // На вкладке "ТТ по кластерам" в таблице "Факт" скрываем колонки
                                                                                         {
                                                                                             new Guid("9ead8838-1609-46a4-9adc-894b0785c600"),
                                                                                             new List<string>
                                                                                                 {
                                                                                                     "Warehouse # POC",
                                                                                                     "Warehouse % of Group",
                                                                                                     "Not on the route # POC",
                                                                                                     "Not on the route % of Group"
                                                                                                 }
                                                                                         }
                                                                                     };
    }
}
