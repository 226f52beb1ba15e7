// Stand-in for Easy Save 3's ES3Settings: where a file's keys go (its path, on disk or in the memory cache).
public class ES3Settings
{
	public string path;
	public ES3.Location location;

	public ES3Settings(string path, ES3.Location location = ES3.Location.File)
	{
		this.path = path;
		this.location = location;
	}
}
