/*
 * Defines three mail packets that share the IModifiedMail shape and convert between a byte-keyed
 * dictionary and properties: MailElement holds a received mail, OutboxMailElement a sent one, and
 * ModifiedMail only the id, type, status and flags. Each class has its own private ParameterCode
 * enum, so the same byte means different fields in different classes and a dictionary has to be
 * read by the class that wrote it. In each class GetPacket writes the keys that SetValue reads,
 * and the static CompareByPriority methods give sort orders for lists of received and of sent
 * mail.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Geo.Common.Packet;


namespace Geo.Common.GameParameter
{
    [ PacketAutoSerialize ]
    public class MailElement : PacketBase, IModifiedMail
    {
        /// <summary>
        /// Keys follow declaration order from 0, MailId through ItemStoredPeriod at 13; inserting
        /// or reordering a member shifts every later key.
        /// </summary>
        private enum ParameterCode : byte
        {
            MailId,
            Type,
            SenderId,
            SenderName,
            ReceiveTime,
            Subject,
            Content,
            ItemAttached,
            TaldavexCredit,
            Status,
            Protected,
            Deleted,
            ItemPoped,
            ItemStoredPeriod,
        }

        [ PacketParameter( Code = (byte)ParameterCode.MailId ) ]
        public int MailId { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Type ) ]
        public MailType Type { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.SenderId ) ]
        public int SenderId { get; set; }
        [PacketParameter( Code = (byte)ParameterCode.SenderName )]
        public string SenderName { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.ReceiveTime ) ]
        public long ReceiveTime { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Subject ) ]
        public string Subject { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Content ) ]
        public string Content { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.ItemAttached ) ]
        public bool ItemAttached { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.TaldavexCredit ) ]
        public int TaldavexCredit { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Status ) ]
        public MailStatus Status { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Protected ) ]
        public bool Protected { get; set; }
        /// <summary>
        /// Has no PacketParameter and is neither read by SetValue nor written by GetPacket, so its
        /// value stays on the object.
        /// </summary>
        public bool Deleted { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.ItemPoped ) ]
        public bool ItemPopped { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.ItemStoredPeriod ) ]
        public long ItemStoredPeriod { get; set; }

        public override byte Code
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Ranks the mail for sorting, lower meaning earlier: Unread gives 100, Replied 200 and
        /// AlreadyRead 300, and in the last two an unprotected mail adds 1, so a protected read
        /// mail (300) sorts before an unprotected one (301); any other status gives 0.
        /// </summary>
        public int Priority()
        {
            int _priority = 0;
            switch ( Status ) 
            {
                case MailStatus.Unread:
                    _priority = 100;
                    break;
                case MailStatus.Replied:
                    _priority = 200;
                    _priority += Protected ? 0 : 1;
                    break;
                case MailStatus.AlreadyRead:
                    _priority = 300;
                    _priority += Protected ? 0 : 1;
                    break;
                default:
                    break;
            }
            return _priority;
        }

        public MailElement()
        { }

        public MailElement( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {}
        
        /// <summary>
        /// Fits the Comparison&lt;MailElement&gt; shape used by List&lt;T&gt;.Sort: the same
        /// reference or two nulls give 0, a null sorts after any mail, lower Priority sorts first,
        /// and equal priority puts the later ReceiveTime first.
        /// </summary>
        public static int CompareByPriority( MailElement _elem1, MailElement _elem2 )
        {
            if ( Object.ReferenceEquals( _elem1, _elem2 ) )
            {
                return 0;
            }
            else if ( _elem1 == null ) 
            {
                return 1;
            }
            else if ( _elem2 == null )
            {
                return -1;
            }
            else 
            {
                // Plain subtraction works because priorities lie between 0 and 301; for example
                // Unread (100) against protected AlreadyRead (300) gives -200, so the unread mail
                // comes first.
                int _result = _elem1.Priority() - _elem2.Priority();
                if ( _result != 0 )
                {
                    return _result;
                }
                else if ( _elem1.ReceiveTime < _elem2.ReceiveTime )
                {
                    return 1;
                }
                else if ( _elem1.ReceiveTime > _elem2.ReceiveTime )
                {
                    return -1;
                }
                else return 0;
            }
        }

        /// <summary>
        /// Reads thirteen keys, every code except Deleted, so Deleted keeps its current value; a
        /// missing key throws KeyNotFoundException and a value boxed as another type throws
        /// InvalidCastException.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            MailId = ( int )parameters[ (byte)ParameterCode.MailId ];
            Type = ( MailType )parameters[ (byte)ParameterCode.Type ];
            SenderId = ( int )parameters[ (byte)ParameterCode.SenderId ];
            SenderName = ( string )parameters[ (byte)ParameterCode.SenderName ];
            ReceiveTime = ( long )parameters[ (byte)ParameterCode.ReceiveTime ];
            Subject = ( string )parameters[ (byte)ParameterCode.Subject ];
            Content = ( string )parameters[ (byte)ParameterCode.Content ];
            ItemAttached = ( bool )parameters[ (byte)ParameterCode.ItemAttached ];
            TaldavexCredit = ( int )parameters[ (byte)ParameterCode.TaldavexCredit ];
            Status = ( MailStatus )parameters[ (byte)ParameterCode.Status ];
            Protected = ( bool )parameters[ (byte)ParameterCode.Protected ];
            ItemPopped = ( bool )parameters[ (byte)ParameterCode.ItemPoped ];
            ItemStoredPeriod = ( long )parameters[ (byte)ParameterCode.ItemStoredPeriod ];
            return true;
        }

        /// <summary>
        /// Writes into a new dictionary the same thirteen entries that SetValue reads; Type and
        /// Status are stored boxed as their enum types, which the casts in SetValue expect.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _packet = new Dictionary< byte, object>();
            _packet[ (byte)ParameterCode.MailId ] = MailId;
            _packet[ (byte)ParameterCode.Type ] = Type;
            _packet[ (byte)ParameterCode.SenderId ] = SenderId;
            _packet[ (byte)ParameterCode.SenderName ] = SenderName;
            _packet[ (byte)ParameterCode.ReceiveTime ] = ReceiveTime;
            _packet[ (byte)ParameterCode.Subject ] = Subject;
            _packet[ (byte)ParameterCode.Content ] = Content;
            _packet[ (byte)ParameterCode.ItemAttached ] = ItemAttached;
            _packet[ (byte)ParameterCode.TaldavexCredit ] = TaldavexCredit;
            _packet[ (byte)ParameterCode.Status ] = Status;
            _packet[ (byte)ParameterCode.Protected ] = Protected;
            _packet[ (byte)ParameterCode.ItemPoped ] = ItemPopped;
            _packet[ (byte)ParameterCode.ItemStoredPeriod ] = ItemStoredPeriod;
            return _packet;
        }
    }

    [ PacketAutoSerialize ]
    public class OutboxMailElement : PacketBase, IModifiedMail
    {
        /// <summary>
        /// These codes are numbered apart from MailElement's, so key 1 here is DestinationId, not
        /// Type; Subject, Content and SendTime take 3, 4 and 5 regardless of the order in which the
        /// properties are declared.
        /// </summary>
        private enum ParameterCode : byte
        {
            MailId,
            DestinationId,
            DestinationName,
            Subject,
            Content,
            SendTime,
        }

        [ PacketParameter( Code = (byte)ParameterCode.MailId ) ]
        public int MailId { get; set; }
        /// <summary>
        /// Type, like Deleted, ItemPopped, Protected and Status below, carries no PacketParameter
        /// and is neither read by SetValue nor written by GetPacket.
        /// </summary>
        public MailType Type { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.DestinationId ) ]
        public int DestinationId { get; set; }
        [PacketParameter( Code = (byte)ParameterCode.DestinationName )]
        public string DestinationName { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.SendTime ) ]
        public long SendTime { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Subject ) ]
        public string Subject { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Content ) ]
        public string Content { get; set; }
        public bool Deleted { get; set; }
        public bool ItemPopped { get; set; }
        public bool Protected { get; set; }
        public MailStatus Status { get; set; }
        /// <summary>
        /// Status starts as AlreadyRead, so through IModifiedMail a sent mail always reports as
        /// read unless Status is set afterwards.
        /// </summary>
        public OutboxMailElement()
        {
            Status = MailStatus.AlreadyRead;
        }

        public OutboxMailElement( Dictionary<byte, object> _parameters )
            : base( _parameters )
        {
            // This body runs after the base constructor, so Status is AlreadyRead whatever the
            // base did with the dictionary.
            Status = MailStatus.AlreadyRead;
        }

        /// <summary>
        /// Orders sent mail newest first by SendTime alone: the same reference gives 0, a null
        /// sorts after any mail, and a smaller SendTime returns 1; for example SendTime 500 against
        /// 900 returns 1, placing the 900 mail first.
        /// </summary>
        public static int CompareByPriority( OutboxMailElement _elem1, OutboxMailElement _elem2 )
        {
            if ( Object.ReferenceEquals( _elem1, _elem2 ) )
            {
                return 0;
            }
            else if ( _elem1 == null ) 
            {
                return 1;
            }
            else if ( _elem2 == null )
            {
                return -1;
            }
            else if ( _elem1.SendTime < _elem2.SendTime )
            {
                return 1;
            }
            else if ( _elem1.SendTime > _elem2.SendTime )
            {
                return -1;
            }
            else return 0;
        }

        public override byte Code
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads only the six tagged keys, leaving the untagged properties as they are; a missing
        /// key or a wrongly typed value throws as in MailElement.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            MailId = ( int )parameters[ (byte)ParameterCode.MailId ];
            DestinationId = ( int )parameters[ (byte)ParameterCode.DestinationId ];
            DestinationName = ( string )parameters[ (byte)ParameterCode.DestinationName ];
            SendTime = ( long )parameters[ (byte)ParameterCode.SendTime ];
            Subject = ( string )parameters[ (byte)ParameterCode.Subject ];
            Content = ( string )parameters[ (byte)ParameterCode.Content ];
            return true;
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _packet = new Dictionary< byte, object>();
            _packet[ (byte)ParameterCode.MailId ] = MailId;
            _packet[ (byte)ParameterCode.DestinationId ] = DestinationId;
            _packet[ (byte)ParameterCode.DestinationName ] = DestinationName;
            _packet[ (byte)ParameterCode.SendTime ] = SendTime;
            _packet[ (byte)ParameterCode.Subject ] = Subject;
            _packet[ (byte)ParameterCode.Content ] = Content;
            return _packet;
        }
    }

    [ PacketAutoSerialize ]
    public class ModifiedMail : PacketBase, IModifiedMail
    {
        private enum ParameterCode : byte
        {
            MailId,
            Type,
            Status,
            Protected,
            Deleted,
            GoodsPoped,
            /// <summary>
            /// Marked Obsolete, ItemPoped equals GoodsPoped, code 5, so SetValue and GetPacket,
            /// which use the ItemPoped name, read and write the same key as the GoodsPoped
            /// attribute on ItemPopped.
            /// </summary>
            [ Obsolete ]
            ItemPoped = GoodsPoped,
        }

        [ PacketParameter( Code = (byte)ParameterCode.MailId ) ]
        public int MailId { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Type ) ]
        public MailType Type { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Status ) ]
        public MailStatus Status { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Protected ) ]
        public bool Protected { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.Deleted ) ]
        public bool Deleted { get; set; }
        [ PacketParameter( Code = (byte)ParameterCode.GoodsPoped ) ]
        public bool ItemPopped { get; set; }

        public ModifiedMail() { }

        /// <summary>
        /// Copies the six fields from any IModifiedMail, such as a MailElement or
        /// OutboxMailElement, through the full constructor; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public ModifiedMail( IModifiedMail _original )
            : this( _original.MailId, _original.Type, _original.Status, _original.Protected, _original.Deleted, _original.ItemPopped ) { }

        /// <summary>
        /// Protected, Deleted and ItemPopped default to false when left out, so a caller giving
        /// only id, type and status gets a mail with no flags set.
        /// </summary>
        public ModifiedMail( int _mailId, MailType _type, MailStatus _status, bool _protected = false, bool _deleted = false, bool _itemPoped = false )
        {
            MailId = _mailId;
            Type = _type;
            Status = _status;
            Protected = _protected;
            Deleted = _deleted;
            ItemPopped = _itemPoped;
        }

        public ModifiedMail( Dictionary<byte, object> _parameters )
            : base( _parameters ) {}

        public override byte Code
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Reads all six keys, 0 to 5; a missing or wrongly typed entry throws as in the other
        /// classes.
        /// </summary>
        public override bool SetValue( Dictionary<byte, object> parameters )
        {
            MailId = ( int )parameters[ (byte)ParameterCode.MailId ];
            Type = ( MailType )parameters[ (byte)ParameterCode.Type ];
            Status = ( MailStatus )parameters[ (byte)ParameterCode.Status ];
            Protected = ( bool )parameters[ (byte)ParameterCode.Protected ];
            Deleted = ( bool )parameters[ (byte)ParameterCode.Deleted ];
            ItemPopped = ( bool )parameters[ (byte)ParameterCode.ItemPoped ];
            return true;
        }

        /// <summary>
        /// Writes all six fields into a new dictionary under keys 0 to 5, the same keys SetValue
        /// reads.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> _packet = new Dictionary< byte, object>();
            _packet[ (byte)ParameterCode.MailId ] = MailId;
            _packet[ (byte)ParameterCode.Type ] = Type;
            _packet[ (byte)ParameterCode.Status ] = Status;
            _packet[ (byte)ParameterCode.Protected ] = Protected;
            _packet[ (byte)ParameterCode.Deleted ] = Deleted;
            _packet[ (byte)ParameterCode.ItemPoped ] = ItemPopped;
            return _packet;
        }
    }
}
