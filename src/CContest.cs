// A contest a photo can be submitted to, as listed by get_contests_info; the name is in the app's language.
public class CContest
{
	public string contest_id;
	public string contest_name;
}
