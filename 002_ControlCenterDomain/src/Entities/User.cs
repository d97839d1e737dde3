namespace ControlCenter.Domain.Entities;

// 로그인 계정. 직원(Worker)은 계정 하나에 묶인다.
public class User
{
    public int Id { get; set; }
}
