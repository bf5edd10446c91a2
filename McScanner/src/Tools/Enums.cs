namespace McScanner.Tools
{
        /// <summary>
        /// Unlike StoredTypes, this enum has no Flags attribute, so a value names exactly one mode
        /// rather than a combination.
        /// </summary>
        public enum StoredModes
        {
                /// <summary>
                /// Value is 0, so a field of this type that is never assigned reads as Value.
                /// </summary>
                Value,
                /// <summary>
                /// Entity is 1; inserting a member above it would change any number already stored
                /// for it.
                /// </summary>
                Entity
        }

        /// <summary>
        /// представляет типы данных, возвращаемых нативным методом <see cref='McScanner.Scanner.Scan'/>.
        /// </summary>
        [System.Flags()]
        public enum StoredTypes
        {
                /// <summary>
                /// данные не были получены
                /// </summary>
                None = 0,
                /// <summary>
                /// объекты страницы сохранятся в формате MetaFile
                /// </summary>
                File = 1,
                /// <summary>
                /// объекты страницы выбрасываются в буфер, а оттуда - в фрейм
                /// </summary>
                Clipboard = 2,
                /// <summary>
                /// объекты страницы преобразются в управляемый код и помещается во фрейм
                /// </summary>
                Code = 4,
                /// <summary>
                /// объекты страницы копируются как управляемые объекты
                /// </summary>
                Copy = 8,
                /// <summary>
                /// все из перечисленного
                /// </summary>
                All = 15
        }

        /// <summary>
        /// определяет тип конструктора, используемого для сканируемых объектов
        /// </summary>
        public enum AutoConstructorKind
        {	
                /// <summary>
                /// конструктор без параметров
                /// </summary>
                Standart,
                /// <summary>
                /// специальный конструктор для сканируемых объектов
                /// </summary>
                Special
        }
}
