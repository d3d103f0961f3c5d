using System;


namespace PrintEngine.Model
{
    /// <summary>
    /// One named field of a label with its value, as it arrives in and leaves through the JSON files.
    /// </summary>
    public class Labelfield
    {
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Mapping of Type like PrintEngineCommand.CommandTypeEnum; text that cannot be parsed gives
        /// unspecific, and setting it writes the name into Type.
        /// </summary>
        public LabelfieldTypeEnum LabelfieldTypeEnum
        {
            get
            {
                LabelfieldTypeEnum tmpLabelfieldTypeEnum;
                if (!Enum.TryParse(this.Type, out tmpLabelfieldTypeEnum))
                {
                    tmpLabelfieldTypeEnum = LabelfieldTypeEnum.unspecific;
                }
                return tmpLabelfieldTypeEnum;
            }
            set { this.Type = value.ToString(); }
        }
    }
}
