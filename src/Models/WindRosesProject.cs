/*
 * Holds a wind-rose project's input settings: the kind of input file, its path and the loaded
 * IInputFile. Each setter raises PropertyChanged only when the value changes. InputFile is
 * excluded from XML serialisation, and the copy constructor copies only the type and path, so
 * InputFile must be loaded again in both cases.
 */
using System.Xml.Serialization;

namespace dorroTix.Models
{
    public class WindRosesProject : ModelBase
    {
#region Private Data Members

        [XmlIgnore]
        private IInputFile m_inputFile;
        private InputFileTypes m_inputFileType;
        private string m_inputFilePath;

#endregion

#region Properties

        /// <summary>
        /// Not written to XML, so after deserialisation this stays null until assigned.
        /// </summary>
        [XmlIgnore]
        public IInputFile InputFile
        {
            get { return m_inputFile; }
            set
            {
                if (m_inputFile == value)
                {
                    return;
                }

                m_inputFile = value;
                OnPropertyChanged("InputFile");
            }
        }

        public InputFileTypes InputFileType
        {
            get { return m_inputFileType; }
            set
            {
                if (m_inputFileType == value)
                {
                    return;
                }

                m_inputFileType = value;
                OnPropertyChanged("InputFileType");
            }
        }

        public string InputFilePath
        {
            get { return m_inputFilePath; }
            set
            {
                if (m_inputFilePath == value)
                {
                    return;
                }

                m_inputFilePath = value;
                OnPropertyChanged("InputFilePath");
            }
        }

#endregion

#region Public Member Functions

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when
        /// reading.
        /// </summary>
        public WindRosesProject()
        {
        }

        /// <summary>
        /// Sets the path first, then the type; each assignment raises its own PropertyChanged.
        /// </summary>
        public WindRosesProject(InputFileTypes inputFileType, string inputFilePath)
        {
            InputFilePath = inputFilePath;
            InputFileType = inputFileType;
        }

        /// <summary>
        /// Copies only the path and type; the new project has no InputFile.
        /// </summary>
        public WindRosesProject(WindRosesProject other)
        {
            InputFilePath = other.InputFilePath;
            InputFileType = other.InputFileType;
        }

#endregion
    }
}
