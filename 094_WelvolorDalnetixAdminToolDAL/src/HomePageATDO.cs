 /*
  * Reads and writes messages and their receivers through named database commands and maps the
  * result rows onto MessageATVO objects. Each public method takes a fresh command from GetCommand,
  * binds its parameters, opens the command's connection, and disposes that connection in a finally
  * block whether the call succeeds or fails. Any exception is rethrown as a DataAccessException
  * that keeps the original message and inner exception. Reads go through populateVO for message
  * columns, and GetMessageForDetail also uses populateReceiverVO to fill the user and group
  * receiver lists from a second query. Saving is split into SaveMessage for the message row and
  * SaveRelation for each receiver link, with separate deletes for each.
  */
 using Welvolor.Dalnetix.AdminTool.VO;
 using Welvolor.Dalnetix.AdminTool.VO.HomePageAT;
 using Microsoft.Data.SqlClient;
 using System;
 using System.Collections.Generic;
 using System.Data;
 using System.Data.Common;
 
 namespace Welvolor.Dalnetix.AdminTool.DAL
 {
    public class HomePageATDO : DataAccessBase
    {

          #region Singleton & constructor

          /// <summary>
          /// Variable für Singleton-Pattern
          /// </summary>
        private static HomePageATDO _instance;
 
          /// <summary>
          /// Singleton-Pattern Instanz der Klasse
          /// </summary>
          public static HomePageATDO Instance
          {
               get
               {
                    // The instance is created lazily on first access and the same object is
                    // returned after that.
                    if (_instance == null)
                         _instance = new HomePageATDO();
                    return _instance;
               }
          }

          /// <summary>
          /// Konstruktor
          /// </summary>
          protected HomePageATDO()
          {
          }

          #endregion


          #region Populate

          /// <summary>
          /// Erzeugt anhand einer als Paramenter angegebenen DataReader ein entsprechendes VO.
          /// </summary>
          /// <param name="pReader">
          /// Der DataReader, aus der das VO erzeugt wird.
          /// </param>
          public MessageATVO populateVO(MessageATVO vo, DbDataReader pReader)
          {
               // Every column in the result is found by reading the first field of each
               // schema-table row, which is the column name. Columns with no matching case are
               // ignored, and a column that is absent leaves its property at whatever the
               // passed-in vo already held.
               foreach (DataRow r in pReader.GetSchemaTable().Rows)
               {
                    string co = r[0].ToString();
                    switch (co)
                    {
                         case "ID_0054":
                              vo.Id = (Guid)pReader[co]; break;
                         case "TITLE_0054":
                              vo.Title = pReader[co].ToString(); break;
                         case "CONTENT_0054":
                              vo.Content = pReader[co].ToString(); break;
                         case "VALIDFROM_0054":
                              // A NULL date skips the assignment, so ValidFrom keeps its previous
                              // value rather than being reset.
                              if (pReader[co] != DBNull.Value)
                              vo.ValidFrom = DateTime.Parse(pReader[co].ToString());
                              break;
                         case "VALIDTO_0054":
                              if (pReader[co] != DBNull.Value)
                              vo.ValidTo = DateTime.Parse(pReader[co].ToString());
                              break;
                         case "CHANGEUSER_0054":
                              vo.ChangeUser = pReader[co].ToString();
                              break;

                         case "IS_HOMEPAGE_MESSAGE_0054":
                              // The value is turned into text and parsed back, so a bit column's
                              // "True" or "False" text becomes a bool.
                              vo.IsHomepage = Boolean.Parse(pReader[co].ToString()); break;

                         case "BUTTON_TEXT_0054":
                              vo.MandatoryButtonText = pReader[co].ToString(); break;
                    }

               }
               return vo;
          }

          /// <summary>
          /// Appends receivers from the current row to the lists on vo and does not replace them.
          /// Called once per row, a row with ID_0090_USER 7 and a NULL ID_0092_GROUP adds one
          /// UserVO(7) and no group. Duplicate ids are not filtered.
          /// </summary>
          public MessageATVO populateReceiverVO(MessageATVO vo, DbDataReader pReader)
          {
               foreach (DataRow r in pReader.GetSchemaTable().Rows)
               {
                    string co = r[0].ToString();
                    switch (co)
                    {
                         case "ID_0090_USER":
                              if (pReader[co] != DBNull.Value)
                              vo.UserRecivers.Add(new UserVO(((Int32)pReader[co]))); break;
                         case "ID_0092_GROUP":
                              if (pReader[co] != DBNull.Value)
                              vo.GroupReceivers.Add(new GroupVO(((Int32)pReader[co]))); break;
                    }
                    
               }
               return vo;
          }
          #endregion

          /// <summary>
          /// Returns null when the command yields no rows. Otherwise it maps only the first row and
          /// ignores any later rows.
          /// </summary>
          public MessageATVO GetHomePageForUser(int userId)
          {
               DbCommand comm = null;

               MessageATVO message = null;

               try
               {
                    comm = GetCommand("proc_T4054_MESSAGE_getHomePageForUser");
                    comm.Parameters.Add(CreateDbParameter("@ID_0090_USER", SqlDbType.Int, DbType.AnsiString));

                    comm.Parameters["@ID_0090_USER"].Value = userId;

                    comm.Connection.Open();
                    DbDataReader reader = comm.ExecuteReader();
                    if (reader.HasRows)
                    {
                         if (reader.Read())
                         {
                              message = populateVO(new MessageATVO(), reader);
                         }

                    }

                    return message;

               }
               catch (Exception e)
               {
                    // Wrapping here also covers failures from GetCommand and parameter setup,
                    // because they happen inside the try block.
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    // Disposing the connection in finally closes it on every path, including the
                    // early return of message and any thrown exception.
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Executes a non-query that stores the pair of message id and user id. Nothing is
          /// returned, and a null pMessage fails inside the try block and is rethrown as a
          /// DataAccessException.
          /// </summary>
          public void MandatoryMessageRead(MessageATVO pMessage,int userId)
          {

          DbCommand comm = null;
          try
               {

               comm = GetCommand("proc_T4056_MESSAGE_READ_save");

            comm.Parameters.Add(CreateDbParameter("@ID_0054_MESSAGE",pMessage.Id));
               comm.Parameters.Add(CreateDbParameter("@ID_0090_USER", userId));


            comm.Connection.Open();
            comm.ExecuteNonQuery();
               }
               catch (Exception e)
               {
               throw new DataAccessException(e.Message, e);
               }
               finally
               {
               if (comm != null && comm.Connection != null)
                    comm.Connection.Dispose();
               }
          }

          //getmandatorymessagesforuser
          public List<MessageATVO> GetMandatoryMessagesForUser(UserVO pUser)
          {
          DbCommand comm = null;

          // The list is created before the query, so a user with no matching rows gets an empty
          // list and not null.
          List<MessageATVO> liste = new List<MessageATVO>();
               try
               {
               comm = GetCommand("proc_T4054_MESSAGE_getMandatoryMessagesForUser");
               comm.Parameters.Add(CreateDbParameter("@ID_0090_USER", SqlDbType.Int, DbType.AnsiString));

               // pUser is dereferenced inside the try block, so a null user surfaces as a
               // DataAccessException.
               comm.Parameters["@ID_0090_USER"].Value = pUser.Id;

               comm.Connection.Open();
               DbDataReader reader = comm.ExecuteReader();
               if (reader.HasRows)
               {
                    // A new MessageATVO is built for each row, so every message in the result is
                    // its own object.
                    while (reader.Read())
                    {
                    MessageATVO bevo = new MessageATVO();
                    liste.Add(populateVO(bevo, reader));
                    }
               }

               return liste;

               }
               catch (Exception e)
               {
               throw new DataAccessException(e.Message, e);
               }
               finally
               {
               if (comm != null && comm.Connection != null)
                    comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Lists messages through a command that takes no parameters. Each row becomes a new
          /// MessageATVO, and an empty result gives an empty list.
          /// </summary>
          public List<MessageATVO> ListMessages()
          {

               DbCommand comm = null;
               List<MessageATVO> liste = new List<MessageATVO>();
               try
               {
                    comm = GetCommand("proc_T4054_MESSAGE_list");

                    comm.Connection.Open();
                    DbDataReader reader = comm.ExecuteReader();
                    if (reader.HasRows)
                    {
                         while (reader.Read())
                         {
                              MessageATVO bevo = new MessageATVO();
                              liste.Add(populateVO(bevo, reader));
                         }
                    }

                    return liste;

               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Builds one MessageATVO from two queries run in sequence: the message columns first,
          /// then the receiver rows. vo exists before either query runs, so an unknown id returns
          /// an empty VO and not null.
          /// </summary>
          public MessageATVO GetMessageForDetail(Guid id)
          {
               DbCommand comm = null;
               MessageATVO vo = new MessageATVO();
               try
               {
                    comm = GetCommand("proc_T4054_MESSAGE_getDetail");
                    comm.Parameters.Add(CreateDbParameter("@ID_0054", SqlDbType.UniqueIdentifier, DbType.AnsiString));

                    comm.Parameters["@ID_0054"].Value = id.ToString();

                    comm.Connection.Open();
                    DbDataReader reader = comm.ExecuteReader();
                    if (reader.HasRows)
                    {
                         // All rows are mapped into the same vo, so if more than one row came
                         // back, the later rows overwrite the values set by earlier ones.
                         while (reader.Read())
                         {
                              populateVO(vo, reader);
                         }
                    }


                    // The first reader and connection must be released here. comm is reassigned on
                    // the next line, so the finally block would only dispose the second command's
                    // connection.
                    reader.Dispose();
                    comm.Connection.Dispose();
                    comm = GetCommand("proc_T4055_MESSAGE_RECEIVER_getDetail");
                    comm.Parameters.Add(CreateDbParameter("@ID_0054", SqlDbType.UniqueIdentifier, DbType.AnsiString));

                    comm.Parameters["@ID_0054"].Value = id.ToString();

                    comm.Connection.Open();
                    reader = comm.ExecuteReader();
                    if (reader.HasRows)
                    {
                         // Each receiver row adds to vo.UserRecivers and vo.GroupReceivers through
                         // populateReceiverVO.
                         while (reader.Read())
                         {
                              populateReceiverVO(vo, reader);
                         }
                    }

               return vo;

               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          
          /// <summary>
          /// Inserts or updates a message and returns the same instance with its Id taken from the
          /// database.
          /// </summary>
          public MessageATVO SaveMessage(MessageATVO message)
          {
               DbCommand comm = null;
               try
               {
                    comm = GetCommand("proc_T4054_MESSAGE_save");

                    // Guid.Empty is sent as DBNull so the command can tell a new message from an
                    // existing one. The parameter is InputOutput so the command can return the id
                    // it used.
                    comm.Parameters.Add(CreateDbParameter("@ID_0054", message.Id == Guid.Empty ? DBNull.Value : message.Id, DbType.Guid, ParameterDirection.InputOutput));
                    comm.Parameters.Add(CreateDbParameter("@TITLE_0054", message.Title));
                    comm.Parameters.Add(CreateDbParameter("@CONTENT_0054", message.Content));
                    comm.Parameters.Add(CreateDbParameter("@IS_HOMEPAGE_MESSAGE_0054", message.IsHomepage));
                    comm.Parameters.Add(CreateDbParameter("@BUTTON_TEXT_0054", message.MandatoryButtonText));
                    comm.Parameters.Add(CreateDbParameter("@VALIDFROM_0054", message.ValidFrom));
                    comm.Parameters.Add(CreateDbParameter("@VALIDTO_0054", message.ValidTo));
                    comm.Parameters.Add(CreateDbParameter("@CHANGEUSER_0001", message.ChangeUser));

                    comm.Connection.Open();
                    comm.ExecuteNonQuery();

                    // The id is read back after execution, so a newly inserted message has its
                    // generated Guid on return.
                    message.Id = (Guid)comm.Parameters["@ID_0054"].Value;
                    
                    return message;
               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Links a message to a single user, passing null for the group side.
          /// </summary>
          public void SaveRelation(MessageATVO message, UserVO user)
          {
               saveRelation(message,user,null);
          }
          /// <summary>
          /// Links a message to a single group, passing null for the user side.
          /// </summary>
          public void SaveRelation(MessageATVO message, GroupVO group)
          {
               saveRelation(message, null, group);
          }

          /// <summary>
          /// Receives exactly one of user or group, with the other as null. message.Id must already
          /// exist, so SaveMessage has to run first for a new message.
          /// </summary>
          private void saveRelation(MessageATVO message, UserVO user, GroupVO group)
          {
               DbCommand comm = null;
               try
               {
                    comm = GetCommand("proc_T4055_MESSAGE_RECEIVER_save");

                    // The receiver id is always sent as DBNull, so each call asks for a new
                    // relation row.
                    comm.Parameters.Add(CreateDbParameter("@ID_0055", DBNull.Value));
                    comm.Parameters.Add(CreateDbParameter("@ID_0054_MESSAGE", message.Id));
                    comm.Parameters.Add(CreateDbParameter("@ID_0090_USER",user == null ? null : user.Id));
                    comm.Parameters.Add(CreateDbParameter("@ID_0092_GROUP", group==null ? null : group.Id));

                    comm.Connection.Open();
                    comm.ExecuteNonQuery();

                   

               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Executes the delete command for the given message id. Receiver rows are handled
          /// separately by DeleteReceiverRelationsByMessageId.
          /// </summary>
          public void Delete(Guid id)
          {
               DbCommand comm = null;
               try
               {
                    comm = GetCommand("proc_T4054_MESSAGE_delete");

                    comm.Parameters.Add(CreateDbParameter("@ID_0054", id));

                    comm.Connection.Open();
                    comm.ExecuteNonQuery();
               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

          /// <summary>
          /// Removes every receiver link for one message id, for example before the links are saved
          /// again with SaveRelation.
          /// </summary>
          public void DeleteReceiverRelationsByMessageId(Guid id)
          {
               DbCommand comm = null;
               try
               {
                    comm = GetCommand("proc_T4055_MESSAGE_RECEIVER_deleteByMessageId");

                    comm.Parameters.Add(CreateDbParameter("@ID_0054_MESSAGE", id));

                    comm.Connection.Open();
                    comm.ExecuteNonQuery();
               }
               catch (Exception e)
               {
                    throw new DataAccessException(e.Message, e);
               }
               finally
               {
                    if (comm != null && comm.Connection != null)
                         comm.Connection.Dispose();
               }
          }

     }
 }
