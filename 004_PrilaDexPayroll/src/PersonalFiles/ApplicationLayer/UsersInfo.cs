using System;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    /// <summary>
    /// Модель для ViewModel списка пользователей
    /// </summary>
    public class UsersInfo : ICloneable
    {
        /// <summary>
        /// Имя пользователя в KiP
        /// </summary>
        public virtual string UserKiPName { get; set; }

        /// <summary>
        /// Логин для входа в РС
        /// </summary>
        public virtual string UserPersonalFilesLogin { get; set; }
        
        /// <summary>
        /// Права пользователя в РС
        /// </summary>
        public virtual string UserPersonalFilesPermission { get; set; }

        /// <summary>
        /// Активен ли пользователь в РС
        /// </summary>
        public virtual bool Activity { get; set; }

        /// <summary>
        /// Есть ли у пользователя КР доступ к пользователям РС
        /// </summary>
        public virtual bool CanSeeAccessToPersonalFiles { get; set; }
        
        /// <summary>
        /// Id пользователя в KiP
        /// </summary>
        public virtual int IdKiP { get; set; }

        /// <summary>
        /// Id пользователя в PersonalFiles
        /// </summary>
        public virtual Guid IdPersonalFiles { get; set; }

        /// <summary>
        /// Строка является текушим пользователем КиПа
        /// </summary>
        public virtual bool IsRowForCurrentUser { get; set; }

        /// <summary>
        /// Системный администратор проставил запрет на редактирование для этого пользователя
        /// </summary>
        public virtual bool UserAdminLockRowToChange { get; set; }

        public UsersInfo(string userKiPName, int idKiP, bool isRowForCurrentUser)
        {
            this.UserKiPName = userKiPName;
            this.IdKiP = idKiP;
            this.IsRowForCurrentUser = isRowForCurrentUser;
            // New rows start with no visible employee-files access and not locked by an
            // administrator. Login, permission and the employee-files id stay unset until filled
            // in.
            this.CanSeeAccessToPersonalFiles = false;
            this.UserAdminLockRowToChange = false;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
