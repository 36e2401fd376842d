namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Messages
{
  /// <summary>
  /// Pairs an entity with the kind of change it describes, so one message type can carry any entity
  /// to subscribers.
  /// </summary>
  public  class EntityMessage<T>
    {
        /// <summary>
        /// Typ wiadomości dotyczącej encji
        /// </summary>
        public EntityMessageType MessageType { get; set; }

        /// <summary>
        /// Encja do której odnosi się wiadomość
        /// </summary>
        public T Entity { get; set; }

        /// <summary>
        /// Tworzenie instancji <see cref="EntityMessage{T}"/>.
        /// </summary>
        /// <param name="entity">Encja do której odnosi się wiadomość</param>
        /// <param name="messageType">Typ wiadomości</param>
        public EntityMessage(T entity, EntityMessageType messageType)
        {
            // Both values are stored as given; a null entity is not rejected.
            Entity = entity;
            MessageType = messageType;
        }
    }
}
