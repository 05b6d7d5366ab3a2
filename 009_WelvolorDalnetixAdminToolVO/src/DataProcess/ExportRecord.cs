/*
 * Stores one export record whose payload is kept as an XDocument in Data. The generic subclass
 * converts between Data and a typed Object with XmlSerializer. Object deserializes Data on first
 * read and caches the result, and SerializeData writes the cached object back into Data. After
 * changing Object, callers must call SerializeData, because setting Object alone leaves Data as it
 * was.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess
{
    public class ExportRecord
    {
        public virtual long Id { get; set; }
        public virtual int ProcessFileId { get; set; }
        public virtual Guid? DalnetixId { get; set; }
        public virtual int BeType { get; set; }
        public virtual string ExternalId { get; set; }
        public virtual XDocument Data { get; set; }
        public virtual RecordStatus Status { get; set; }
        public virtual string Message { get; set; }

        /// <summary>
        /// The base version does nothing; ExportRecord&lt;T&gt; overrides it to fill Data.
        /// </summary>
        public virtual void SerializeData()
        {
        }
    }

    public class ExportRecord<T> : ExportRecord
    {
        /// <summary>
        /// Static in a generic class, so each closed ExportRecord&lt;T&gt; type gets its own
        /// dictionary, and that dictionary only ever holds the entry for its T.
        /// </summary>
        private static readonly IDictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

        private T _obj;

        public T Object
        {
            get
            {
                // Deserializes only when nothing is cached and Data is set. After that, changes to
                // Data are not seen until Object is set to null. A document with no root makes
                // Data.Root null and throws.
                if ( _obj == null && Data != null )
                {
                    using ( var reader = Data.Root.CreateReader() )
                    {
                        // The outer test skips the lock once the serializer exists. The inner test
                        // stops a second thread that waited on the lock from adding the same key,
                        // which Dictionary.Add would reject with an exception.
                        if ( !_serializers.ContainsKey( typeof (T) ) )
                        {
                            lock ( _serializers )
                            {
                                if ( !_serializers.ContainsKey( typeof (T) ) )
                                    _serializers.Add( typeof (T), new XmlSerializer( typeof (T) ) );
                            }
                        }

                        _obj = (T) _serializers[typeof (T)].Deserialize( reader );
                    }
                }

                return _obj;
            }
            set { _obj = value; }
        }

        public override void SerializeData()
        {
            // A null object clears Data, so the stored payload matches the empty state.
            if ( _obj == null )
            {
                Data = null;
                return;
            }

            // A fresh document replaces any earlier Data. The using block disposes the writer,
            // which flushes the written content into the document.
            Data = new XDocument();
            using ( var writer = Data.CreateWriter() )
            {
                if ( !_serializers.ContainsKey( typeof (T) ) )
                {
                    lock ( _serializers )
                    {
                        if ( !_serializers.ContainsKey( typeof (T) ) )
                            _serializers.Add( typeof (T), new XmlSerializer( typeof (T) ) );
                    }
                }

                _serializers[typeof (T)].Serialize( writer, _obj );
            }
        }
    }
}
