/*
 * Drives the Getraenkeautomat program through its real window: the class starts the program's
 * entry point once on a background thread, waits for its form, and records the opening state that
 * every later test shares. Each test clicks buttons by caption on the form's UI thread and then
 * polls the two labels until they show the expected texts or ten seconds pass. Every test starts
 * from a Reset, so drink and money left over from one test do not leak into the next. The quit
 * test instead starts a second copy under mono and clicks its button through xdotool, because
 * ending the program exits the whole process.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class GetraenkeautomatTests {
    private static readonly Assembly program = Assembly.Load("Getraenkeautomat");

    /// <summary>
    /// Static initializers run in textual order, so program is already loaded when Open reads its
    /// entry point, and the program runs only once for the whole class.
    /// </summary>
    private static readonly string[] opening = Open();

    private static Form window;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins by resetting the one shared
    /// window and checking its cleared texts.
    /// </summary>
    public GetraenkeautomatTests() {
        Reset();
    }

    [Fact]
    public void StartOpensTheMachine() {
        // The second string holds the widths of all 15 buttons, joined by single spaces in the
        // order they sit in the form's controls.
        Assert.Equal(new[] { "Der Getränkeautomat Simulator 2024", "40 40 50 50 50 50 35 35 35 35 35 35 45 45 75", "Wähle ein Getränk aus", "So viel Geld hast du eingeworfen 0.00" }, opening);
    }

    [Fact]
    public void DrinksShowTheirPrices() {
        // Drink n expects prices[n - 1], so choosing drink 1 must show "2,30€", and the money
        // stays "0.00" because no coin has been inserted.
        var prices = new[] { "2,30€", "1,70€", "1,95€", "2,15€", "1,40€", "1,85€" };
        for (var drink = 1; drink <= 6; drink++) {
            Choose(drink, prices[drink - 1], "0.00");
        }
    }

    [Fact]
    public void CoinsAddUp() {
        // Coin captions use a comma while the total uses a point with two decimals; the running
        // sum goes 2 + 1 + 0.5 + 0.2 + 0.1 + 0.05 = 3.85.
        Insert("2€", "2.00");
        Insert("1€", "3.00");
        Insert("0,50€", "3.50");
        Insert("0,20€", "3.70");
        Insert("0,10€", "3.80");
        Insert("0,05€", "3.85");
    }

    [Fact]
    public void FertigSellsOnlyAChosenAndPaidDrink() {
        // The cases run in order: money but no drink, a drink but no money, too little money,
        // exact money, and money with change.
        Insert("1€", "1.00");
        Click("Fertig");
        Shows("Kein Getränk ausgewählt", "So viel Geld hast du eingeworfen 1.00");
        Reset();
        Choose(1, "2,30€", "0.00");
        Click("Fertig");
        Shows("Getränk 1 Kostet 2,30€", "Kein Geld eingeworfen");
        Reset();
        Insert("2€", "2.00");
        Choose(1, "2,30€", "2.00");
        Click("Fertig");
        Shows("Getränk 1 Kostet 2,30€", "Zu wenig Geld Eingeworfen");
        // A second Fertig after the too-little message must clear the choice and show 0.00 again,
        // as the assertion requires.
        Click("Fertig");
        Shows("Kein Getränk ausgewählt", "So viel Geld hast du eingeworfen 0.00");
        Reset();
        Insert("2€", "2.00");
        Insert("0,20€", "2.20");
        Insert("0,10€", "2.30");
        Choose(1, "2,30€", "2.30");
        Click("Fertig");
        // An exact 2.30 for a 2.30 drink leaves no change; the third argument is the money text
        // expected if the stuck-drink message appears instead.
        Shows("Du hast ein Getränk gekauft", "Kein Restgeld", "Kein Restgeld");
        Reset();
        Insert("2€", "2.00");
        Insert("0,50€", "2.50");
        Choose(1, "2,30€", "2.50");
        Click("Fertig");
        // 2.50 paid for a 2.30 drink gives 0.20 change.
        Shows("Du hast ein Getränk gekauft", "Dein restgeld ist: 0.20", "Dein Geld ebenso");
    }

    [Fact]
    public void ResetForgetsDrinkAndMoney() {
        Insert("1€", "1.00");
        Choose(4, "2,15€", "1.00");
        Reset();
    }

    [Fact]
    public void BeendenEndsTheProgram() {
        // Windows already named Beenden are noted first, so the Except below finds only the one
        // the child process creates.
        var others = Beenden();
        // The program runs as a separate mono process, because its end calls Environment.Exit,
        // which would otherwise stop the test runner; the quotes keep a path with spaces in one
        // argument.
        using (var child = Process.Start(new ProcessStartInfo("mono", "\"" + new Uri(program.CodeBase).LocalPath + "\"") { UseShellExecute = false })) {
            string button = null;
            // Polls until a new window id appears and keeps it in button for the click.
            Assert.True(Until(() => (button = Beenden().Except(others).FirstOrDefault()) != null));
            Assert.False(child.HasExited);
            // Moves the pointer 5 pixels into that window and presses mouse button 1 there.
            Xdotool("mousemove --window " + button + " 5 5 click 1");
            // Exit code 0 matches the Environment.Exit(0) in the stub's Program.End.
            Assert.True(child.WaitForExit(10000));
            Assert.Equal(0, child.ExitCode);
        }
    }

    private static string[] Open() {
        var main = program.EntryPoint;
        new Thread(() => main.Invoke(null, null)) { IsBackground = true }.Start();
        // The result is ignored: if no form appears within ten seconds, OpenForms[0] throws.
        Until(() => Application.OpenForms.Count > 0);
        window = Application.OpenForms[0];
        // Waits for exactly two labels, so the opening texts are read only once the program has
        // added them.
        Until(() => Texts().Length == 2);
        // Builds the opening record as title, button widths and then the two label texts, which
        // gives the four strings the first test checks.
        return Read(form => new[] { form.Text, string.Join(" ", form.Controls.OfType<Button>().Select(button => button.Width)) }).Concat(Texts()).ToArray();
    }

    private static void Reset() {
        Click("Reset");
        Shows("Wähle ein Getränk aus", "So viel Geld hast du eingeworfen 0.00");
    }

    private static void Choose(int drink, string price, string money) {
        Click("T" + drink);
        Shows("Getränk " + drink + " Kostet " + price, "So viel Geld hast du eingeworfen " + money);
    }

    private static void Insert(string coin, string money) {
        Click(coin);
        Shows("Wähle ein Getränk aus", "So viel Geld hast du eingeworfen " + money);
    }

    private static void Click(string caption) {
        Read(form => {
            // Single throws when no button, or more than one, has this caption. The stub's click
            // handler takes Program.Turn, so the click waits on the UI thread until the program's
            // thread releases it.
            form.Controls.OfType<Button>().Single(button => button.Text == caption).PerformClick();
            return caption;
        });
    }

    private static void Shows(string eingabe, string moneten, string stuckMoney = null) {
        Func<bool> shown = () => {
            var texts = Texts();
            // The alternative pair accepts the stuck-drink message with stuckMoney as its second
            // text; when stuckMoney is left null, that pair ends in null.
            return texts.SequenceEqual(new[] { eingabe, moneten }) || texts.SequenceEqual(new[] { "Dein Getränk ist stecken geblieben", stuckMoney });
        };
        // On timeout, Assert.Equal reports the expected pair against the labels' current texts.
        if (!Until(shown)) {
            Assert.Equal(new[] { eingabe, moneten }, Texts());
        }
    }

    private static string[] Texts() {
        return Read(form => form.Controls.OfType<Label>().Select(label => label.Text).ToArray());
    }

    private static T Read<T>(Func<Form, T> read) {
        // Invoke runs the delegate synchronously on the form's UI thread, passing the window as
        // its argument, and returns its result as object, which is then cast to T.
        return (T)window.Invoke(read, window);
    }

    private static string[] Beenden() {
        // xdotool search prints one window id per line, and the anchors match only windows named
        // exactly Beenden.
        return Xdotool("search --name ^Beenden$").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static string Xdotool(string arguments) {
        using (var xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true })) {
            // ReadToEnd returns once xdotool closes its output, so the whole result is read before
            // the process is disposed.
            return xdotool.StandardOutput.ReadToEnd();
        }
    }

    private static bool Until(Func<bool> done) {
        var deadline = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < deadline) {
            Thread.Sleep(10);
        }
        // done is checked once more after the loop, so a condition first met at the deadline still
        // counts as success.
        return done();
    }
}
