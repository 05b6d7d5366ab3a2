/*
 * Maps a calendar date and a territory code to the name celebrated that day, or to null.
 * NameDays.Get turns the code into a private Kind. For the Czech, Slovak and Spanish kinds it
 * indexes one of the pipe-separated month tables in NameDayCalendars through Lookup; for the
 * English kind it reads the sparse (month, day) dictionary directly. Only the Month and Day of the
 * DateTime are read, so the year and the time of day do not change the result. Every path ends in
 * one check in Get, which turns blank entries, unknown codes and unlisted days into null, so
 * callers test a single value.
 */
using System;
using System.Collections.Generic;

namespace dalnetix.Client.Presentation.HomePage
{
    /// <summary>
    /// Name-day calendars. The month tables hold one entry per day, separated by '|', January first;
    /// an empty entry is a day without a name.
    /// </summary>
    internal static class NameDayCalendars
    {
        /// <summary>
        /// Czech calendar, one string per month with January at index 0. The position of a name
        /// inside its string is its day of the month, so inserting or deleting a name shifts every
        /// later day of that month by one. For instance, the fourth entry of the first string,
        /// Diana, is returned for 4 January.
        /// </summary>
        public static readonly string[] Czech =
        {
            "Nový rok|Karina|Radmila|Diana|Dalimil|Tři králové|Vilma|Čestmír|Vladan|Břetislav|Bohdana|Pravoslav|Edita|Radovan|Alice|Ctirad|Drahoslav|Vladislav|Doubravka|Ilona|Běla|Slavomír|Zdeněk|Milena|Miloš|Zora|Ingrid|Otýlie|Zdislava|Robin|Marika",
            "Hynek|Nela|Blažej|Jarmila|Dobromila|Vanda|Veronika|Milada|Apolena|Mojmír|Božena|Slavěna|Věnceslav|Valentýn|Jiřina|Ljuba|Miloslava|Gizela|Patrik|Oldřich|Lenka|Petr|Svatopluk|Matěj|Liliana|Dorota|Alexandr|Lumír|Horymír",
            "Bedřich|Anežka|Kamil|Stela|Kazimír|Miroslav|Tomáš|Gabriela|Františka|Viktorie|Anděla|Řehoř|Růžena|Rút a Matylda|Ida|Elena a Herbert|Vlastimil|Eduard|Josef|Světlana|Radek|Leona|Ivona|Gabriel|Marián|Emanuel|Dita|Soňa|Taťána|Arnošt|Kvido",
            "Hugo|Erika|Richard|Ivana|Miroslava|Vendula|Heřman a Hermína|Ema|Dušan|Darja|Izabela|Julius|Aleš|Vincenc|Anastázie|Irena|Rudolf|Valérie|Rostislav|Marcela|Alexandra|Evženie|Vojtěch|Jiří|Marek|Oto|Jaroslav|Vlastislav|Robert|Blahoslav",
            "Svátek práce|Zikmund|Alexej|Květoslav|Klaudie|Radoslav|Stanislav|Ctibor|Liběna|Blažena|Svatava|Pankrác|Servác|Bonifác|Žofie|Přemysl|Aneta|Nataša|Ivo|Zbyšek|Monika|Emil|Vladimír|Jana|Viola|Filip|Valdemar|Vilém|Maxmilián|Ferdinand|Kamila",
            "Laura|Jarmil|Tamara|Dalibor|Dobroslav|Norbert|Iveta a Slavoj|Medard|Stanislava|Gita|Bruno|Antonie|Antonín|Roland|Vít|Zbyněk|Adolf|Milan|Leoš|Květa|Alois|Pavla|Zdeňka|Jan|Ivan|Adriana|Ladislav|Lubomír|Petr a Pavel|Šárka",
            "Jaroslava|Patricie|Radomír|Prokop|Cyril a Metoděj|Mistr Jan Hus|Bohuslava|Nora|Drahoslava|Libuše a Amálie|Olga|Bořek|Markéta|Karolína|Jindřich|Luboš|Martina|Drahomíra|Čeněk|Ilja|Vítězslav|Magdaléna|Libor|Kristýna|Jakub|Anna|Věroslav|Viktor|Marta|Bořivoj|Ignác",
            "Žaneta|Oskar|Lidmila|Dominik|Kristián|Oldřiška|Lada|Soběslav|Roman|Vavřinec|Zuzana|Klára|Alena|Alan|Hana|Jáchym|Petra|Helena|Ludvík|Bernard|Johana|Bohuslav|Sandra|Bartoloměj|Radim|Luděk|Otakar|Augustýn|Evelína|Vladěna|Pavlína",
            "Linda a Samuel|Adéla|Bronislav|Jindřiška|Boris|Boleslav|Regína|Mariana|Daniela|Irma|Denisa|Marie|Lubor|Radka|Jolana|Ludmila|Naděžda|Kryštof|Zita|Oleg|Matouš|Darina|Berta|Jaromír|Zlata|Andrea|Jonáš|Václav|Michal|Jeroným",
            "Igor|Olívie|Bohumil|František|Eliška|Hanuš|Justýna|Věra|Štefan a Sára|Marina|Andrej|Marcel|Renáta|Agáta|Tereza|Havel|Hedvika|Lukáš|Michaela|Vendelín|Brigita|Sabina|Teodor|Nina|Beáta|Erik|Šarlota a Zoe|Silvie|Tadeáš|Štěpánka|Filip",
            "Felix|Tobiáš|Hubert|Karel|Miriam|Liběna|Saskie|Bohumír|Bohdan|Evžen|Martin|Benedikt|Tibor|Sáva|Leopold|Otmar|Mahulena|Romana|Alžběta|Nikola|Albert|Cecílie|Klement|Emílie|Kateřina|Artur|Xenie|René|Zina|Ondřej",
            "Iva|Bibiana|Oldřiška|Barbora|Jitka|Mikuláš|Ambrož a Benjamín|Květoslava|Vratislav|Julie|Dana|Simona|Lucie|Lýdie|Radana|Albína|Daniel|Miloslav|Ester|Dagmar|Natálie|Šimon|Vlasta|Adam a Eva|Eva|Štěpán|Žaneta|Bohumila|Judita|David|Silvestr",
        };

        /// <summary>
        /// Slovak calendar in the same layout. It holds empty entries: one sits between Denis and
        /// Hubert in the November string, which leaves 2 November without a name and keeps Hubert
        /// on the 3rd. Another sits after Adam a Eva in December, making day 25 nameless. Lookup
        /// returns such an entry as an empty string, and Get turns it into null.
        /// </summary>
        public static readonly string[] Slovak =
        {
            "Nový rok|Alexandra a Karina|Daniela|Drahoslav|Andrea|Antónia|Bohuslava|Severín|Alexej|Dáša|Malvína|Ernest|Rastislav|Radovan|Dobroslav|Kristína|Nataša|Bohdana|Drahomíra|Dalibor|Vincent|Zora|Miloš|Timotej|Gejza|Tamara|Bohuš|Alfonz|Gašpar|Ema|Emil",
            "Tatiana|Erik a Erika|Blažej|Veronika|Agáta|Dorota|Vanda|Zoja|Zdenko|Gabriela|Dezider|Perla|Arpád|Valentín|Pravoslav|Ida|Miloslava|Jaromír|Vlasta|Lívia|Eleonóra|Etela|Roman|Matej|Frederik|Viktor|Alexander|Zlatica|Radomír",
            "Albín|Anežka|Bohumil|Kazimír|Fridrich|Radoslav|Tomáš|Alan|Františka|Branislav|Angela|Gregor|Vlastimil|Matilda|Svetlana|Boleslav|Ľubica|Eduard|Jozef|Víťazoslav|Blahoslav|Beňadik|Adrián|Gabriel|Marián|Emanuel|Alena|Soňa|Miroslav|Vieroslava|Benjamín",
            "Hugo|Zita|Richard|Izidor|Miroslava|Irena|Zoltán|Albert|Milena|Igor|Július|Estera|Aleš|Justína|Fedor|Dana|Rudolf|Valér|Jela|Marcel|Ervín|Slavomír|Vojtech|Juraj|Marek|Jaroslava|Jaroslav|Jarmila|Lea|Anastázia",
            "Sviatok práce|Žigmund|Galina|Florián|Lesana|Hermína|Monika|Ingrida|Roland|Viktória|Blažena|Pankrác|Servác|Bonifác|Sofia|Svetozár|Gizela|Viola|Gertrúda|Bernard|Zina|Júlia|Želmíra|Ela|Urban|Dušan|Iveta|Viliam|Vilma|Ferdinand|Petronela",
            "Žaneta|Xénia|Karolína|Lenka|Laura|Norbert|Róbert|Medard|Stanislava|Margaréta|Dobroslava|Zlatko|Anton|Vasil|Vít|Blanka|Adolf|Vratislav|Alfréd|Valéria|Alojz|Paulína|Sidónia|Ján|Olívia|Adriána|Ladislav|Beáta|Peter a Pavol|Melánia",
            "Diana|Berta|Miloslav|Prokop|Cyril a Metod|Patrik|Oliver|Ivan|Lujza|Amália|Milota|Nina|Margita|Kamil|Henrich|Drahomír|Bohuslav|Kamila|Dušana|Iľja|Daniel|Magdaléna|Oľga|Vladimír|Jakub|Anna|Božena|Krištof|Marta|Libuša|Ignác",
            "Božidara|Gustáv|Jerguš|Dominik|Hortenzia|Jozefína|Štefánia|Oskar|Ľubomíra|Vavrinec|Zuzana|Darina|Ľubomír|Mojmír|Marcela|Leonard|Milica|Elena|Lýdia|Anabela|Jana|Tichomír|Filip|Bartolomej|Ľudovít|Samuel|Silvia|Augustín|Nikola|Ružena|Nora",
            "Drahoslava|Linda|Belo|Rozália|Regína|Alica|Marianna|Miriama|Martina|Oleg|Bystrík|Mária|Ctibor|Ľudomil|Jolana|Ľudmila|Olympia|Eugénia|Konštantín|Ľuboslav|Matúš|Móric|Zdenka|Ľuboš|Vladislav|Edita|Cyprián|Václav|Michal|Jarolím",
            "Arnold|Levoslav|Stela|František|Viera|Natália|Eliška|Brigita|Dionýz|Slavomíra|Valentína|Maximilián|Koloman|Boris|Terézia|Vladimíra|Hedviga|Lukáš|Kristián|Vendelín|Uršuľa|Sergej|Alojzia|Kvetoslava|Aurélia|Demeter|Sabína|Dobromila|Klára|Šimon|Aurélia",
            "Denis||Hubert|Karol|Imrich|Renáta|René|Bohumír|Teodor|Tibor|Martin|Svätopluk|Stanislav|Irma|Leopold|Agnesa|Klaudia|Eugen|Alžbeta|Félix|Elvíra|Cecília|Klement|Emília|Katarína|Kornel|Milan|Henrieta|Vratko|Ondrej",
            "Edmund|Bibiána|Oldrich|Barbora|Oto|Mikuláš|Ambróz|Marína|Izabela|Radúz|Hilda|Otília|Lucia|Branislava|Ivica|Albína|Kornélia|Sláva|Judita|Dagmara|Bohdan|Adela|Nadežda|Adam a Eva||Štefan|Filoména|Ivana|Milada|Dávid|Silvester",
        };

        /// <summary>
        /// Spanish calendar in the same month-string layout. An entry may itself contain a comma,
        /// as in the September string. That does no harm, because only '|' separates days.
        /// </summary>
        public static readonly string[] Spanish =
        {
            "Santa María Madre de Dios|San Basilio|Santa Genoveva|San Tito|San Simeón|Los Reyes Magos|San Raimundo|San Severino|San Julián|San Gonzalo|San Higinio|San Alfredo|San Hilario|San Félix|San Pablo|San Marcelo|San Antonio Abad|Santa Prisca|San Mario|San Sebastián|Santa Inés|San Vicente|San Ildefonso|San Francisco de Sales|Conversión de San Pablo|San Timoteo|Santa Ángela|Santo Tomás de Aquino|San Valero|Santa Martina|San Juan Bosco",
            "San Ignacio|La Candelaria|San Blas|San Gilberto|Santa Águeda|San Pablo Miki|San Ricardo|San Jerónimo Emiliani|Santa Apolonia|Santa Escolástica|Nuestra Señora de Lourdes|Santa Eulalia|Santa Catalina|San Valentín|San Claudio|Santa Juliana|San Alexis|San Simeón|San Conrado|San Eucario|San Pedro Damián|Cátedra de San Pedro|San Policarpo|San Matías|San Néstor|San Alejandro|San Gabriel|San Román|San Osvaldo",
            "San Albino|San Lucio|San Emeterio|San Casimiro|San Adrián|San Olegario|Santa Perpetua|San Juan de Dios|Santa Francisca Romana|San Macario|San Constantino|San Gregorio|Santa Leocricia|Santa Matilde|San Raimundo|San Heriberto|San Patricio|San Cirilo|San José|San Martín|Santa Clemencia|San Benvenuto|San Victoriano|San Gabriel|La Anunciación|San Ludgerio|San Ruperto|San Sixto|San Eustasio|San Juan Clímaco|San Benjamín",
            "San Hugo|San Francisco de Paula|San Ricardo|San Isidoro|San Vicente Ferrer|San Celestino|San Juan Bautista de La Salle|San Dionisio|Santa Casilda|San Ezequiel|San Estanislao|San Julio|San Martín I|San Tiburcio|Santa Anastasia|Santa Engracia|San Aniceto|San Perfecto|San León IX|Santa Inés de Montepulciano|San Anselmo|San Sotero|San Jorge|San Fidel|San Marcos|San Cleto|Santa Zita|San Pedro Chanel|Santa Catalina de Siena|San Pío V",
            "San José Obrero|San Atanasio|San Felipe y Santiago|San Florián|San Hilario de Arlés|San Eduardo|San Benedicto II|San Víctor|San Pacomio|San Antonino|San Ignacio de Láconi|San Pancracio|Nuestra Señora de Fátima|San Matías|San Isidro|San Juan Nepomuceno|San Pascual|San Juan I|San Celestino V|San Bernardino de Siena|San Cristóbal Magallanes|Santa Rita|San Desiderio|María Auxiliadora|San Beda|San Felipe Neri|San Agustín de Canterbury|San Germán|San Maximino|San Fernando|La Visitación",
            "San Justino|San Marcelino|San Carlos Lwanga|San Francisco Caracciolo|San Bonifacio|San Norberto|San Roberto|San Medardo|San Efrén|Santa Margarita|San Bernabé|San Onofre|San Antonio de Padua|San Eliseo|San Vito|San Aureliano|San Rainiero|San Gregorio Barbarigo|San Romualdo|San Silverio|San Luis Gonzaga|San Paulino|San José Cafasso|San Juan Bautista|San Guillermo|San Josemaría Escrivá|San Cirilo de Alejandría|San Ireneo|San Pedro y San Pablo|Santos Protomártires",
            "San Aarón|San Otón|Santo Tomás|Santa Isabel de Portugal|San Antonio María Zaccaria|Santa María Goretti|San Fermín|San Adrián III|San Agustín Zhao|San Amalberto|San Benito|San Juan Gualberto|San Enrique|San Camilo|San Buenaventura|Virgen del Carmen|Santa Marcelina|San Federico|San Arsenio|Santa Margarita|San Lorenzo de Brindisi|Santa María Magdalena|Santa Brígida|Santa Cristina|Santiago Apóstol|Santos Joaquín y Ana|San Pantaleón|San Nazario|Santa Marta|San Pedro Crisólogo|San Ignacio de Loyola",
            "San Alfonso María de Ligorio|San Eusebio|Santa Lidia|San Juan María Vianney|Nuestra Señora de las Nieves|La Transfiguración|San Cayetano|Santo Domingo|Santa Teresa Benedicta de la Cruz|San Lorenzo|Santa Clara|Santa Juana Francisca|San Hipólito|San Maximiliano Kolbe|La Asunción|San Esteban de Hungría|San Jacinto|Santa Elena|San Juan Eudes|San Bernardo|San Pío X|Santa María Reina|Santa Rosa de Lima|San Bartolomé|San Luis|San Ceferino|Santa Mónica|San Agustín|Martirio de San Juan Bautista|Santa Margarita Ward|San Ramón Nonato",
            "San Gil|San Antolín|San Gregorio Magno|Santa Rosalía|Santa Teresa de Calcuta|San Zacarías|Santa Regina|Natividad de la Virgen|San Pedro Claver|San Nicolás de Tolentino|San Proto|Santísimo Nombre de María|San Juan Crisóstomo|Exaltación de la Santa Cruz|Nuestra Señora de los Dolores|San Cornelio|San Roberto Belarmino|San José de Cupertino|San Jenaro|San Andrés Kim|San Mateo|San Mauricio|San Pío de Pietrelcina|Nuestra Señora de la Merced|San Cleofás|San Cosme y San Damián|San Vicente de Paúl|San Wenceslao|San Miguel, San Gabriel y San Rafael|San Jerónimo",
            "Santa Teresa del Niño Jesús|Santos Ángeles Custodios|San Gerardo|San Francisco de Asís|San Plácido|San Bruno|Nuestra Señora del Rosario|Santa Pelagia|San Dionisio|San Francisco de Borja|San Juan XXIII|Nuestra Señora del Pilar|San Eduardo|San Calixto|Santa Teresa de Jesús|Santa Eduvigis|San Ignacio de Antioquía|San Lucas|San Pedro de Alcántara|San Juan de Capistrano|Santa Úrsula|San Juan Pablo II|San Servando|San Antonio María Claret|San Crispín|San Evaristo|San Florencio|San Simón y San Judas|San Narciso|San Alonso Rodríguez|San Wolfgang",
            "Todos los Santos|Fieles Difuntos|San Martín de Porres|San Carlos Borromeo|San Zacarías|San Leonardo|San Ernesto|San Claudio|La Almudena|San León Magno|San Martín de Tours|San Josafat|San Diego|San Rufo|San Alberto Magno|Santa Margarita de Escocia|Santa Isabel de Hungría|San Romano|Santa Matilde|San Edmundo|La Presentación de la Virgen|Santa Cecilia|San Clemente|San Andrés Dung-Lac|Santa Catalina de Alejandría|San Silvestre|San Virgilio|Santiago de la Marca|San Saturnino|San Andrés",
            "San Eloy|Santa Bibiana|San Francisco Javier|Santa Bárbara|San Sabas|San Nicolás|San Ambrosio|La Inmaculada Concepción|San Juan Diego|Nuestra Señora de Loreto|San Dámaso|Nuestra Señora de Guadalupe|Santa Lucía|San Juan de la Cruz|Santa Cristina|Santa Adelaida|San Lázaro|San Gaciano|San Nemesio|Santo Domingo de Silos|San Pedro Canisio|San Flavio|San Juan de Kety|Santa Irma|La Natividad del Señor|San Esteban|San Juan Evangelista|Santos Inocentes|Santo Tomás Becket|San Sabino|San Silvestre",
        };

        /// <summary>Saints' days by (month, day); days not listed have none.</summary>
        public static readonly IReadOnlyDictionary<(int Month, int Day), string> English = new Dictionary<(int Month, int Day), string>
        {
            // These entries use index initializers, which call the dictionary's setter, so a
            // repeated (month, day) key would keep the last value instead of throwing. A date
            // absent from the table, such as (1, 3), gives null through GetValueOrDefault in Get.
            [(1, 1)] = "Mary, Mother of God",
            [(1, 2)] = "Basil",
            [(1, 6)] = "The Three Kings",
            [(1, 13)] = "Hilary",
            [(1, 17)] = "Anthony",
            [(1, 20)] = "Sebastian",
            [(1, 21)] = "Agnes",
            [(1, 22)] = "Vincent",
            [(1, 24)] = "Francis de Sales",
            [(1, 25)] = "Paul",
            [(1, 28)] = "Thomas Aquinas",
            [(1, 31)] = "John Bosco",
            [(2, 3)] = "Blaise",
            [(2, 5)] = "Agatha",
            [(2, 10)] = "Scholastica",
            [(2, 14)] = "Valentine",
            [(2, 24)] = "Matthias",
            [(3, 1)] = "David",
            [(3, 7)] = "Perpetua",
            [(3, 17)] = "Patrick",
            [(3, 19)] = "Joseph",
            [(3, 25)] = "Mary (Annunciation)",
            [(4, 4)] = "Isidore",
            [(4, 23)] = "George",
            [(4, 25)] = "Mark",
            [(4, 29)] = "Catherine",
            [(4, 30)] = "Pius",
            [(5, 1)] = "Joseph the Worker",
            [(5, 3)] = "Philip and James",
            [(5, 14)] = "Matthias",
            [(5, 15)] = "Isidore",
            [(5, 26)] = "Philip Neri",
            [(5, 31)] = "Mary (Visitation)",
            [(6, 3)] = "Charles Lwanga",
            [(6, 5)] = "Boniface",
            [(6, 11)] = "Barnabas",
            [(6, 13)] = "Anthony of Padua",
            [(6, 21)] = "Aloysius",
            [(6, 24)] = "John the Baptist",
            [(6, 29)] = "Peter and Paul",
            [(7, 3)] = "Thomas",
            [(7, 11)] = "Benedict",
            [(7, 15)] = "Bonaventure",
            [(7, 22)] = "Mary Magdalene",
            [(7, 25)] = "James",
            [(7, 26)] = "Joachim and Anne",
            [(7, 29)] = "Martha",
            [(7, 31)] = "Ignatius",
            [(8, 4)] = "John Vianney",
            [(8, 10)] = "Lawrence",
            [(8, 11)] = "Clare",
            [(8, 15)] = "Mary (Assumption)",
            [(8, 24)] = "Bartholomew",
            [(8, 27)] = "Monica",
            [(8, 28)] = "Augustine",
            [(9, 8)] = "Mary (Nativity)",
            [(9, 21)] = "Matthew",
            [(9, 29)] = "Michael",
            [(9, 30)] = "Jerome",
            [(10, 1)] = "Thérèse",
            [(10, 4)] = "Francis",
            [(10, 15)] = "Teresa",
            [(10, 18)] = "Luke",
            [(10, 28)] = "Simon and Jude",
            [(11, 1)] = "All Saints",
            [(11, 11)] = "Martin",
            [(11, 22)] = "Cecilia",
            [(11, 25)] = "Catherine",
            [(11, 30)] = "Andrew",
            [(12, 4)] = "Barbara",
            [(12, 6)] = "Nicholas",
            [(12, 8)] = "Mary (Immaculate Conception)",
            [(12, 13)] = "Lucy",
            [(12, 26)] = "Stephen",
            [(12, 27)] = "John",
            [(12, 31)] = "Sylvester",
        };
    }

    /// <summary>
    /// The name day of a date for a territory code (CZ, SK, ES, or EN/GB/UK/US); null where the
    /// territory has no calendar or the day has no name.
    /// </summary>
    public static class NameDays
    {
        /// <summary>
        /// Worked example: a territory of " cz " and a DateTime in month 2, day 14. The code is
        /// trimmed and upper-cased to CZ, which selects the Czech table. Lookup takes the second
        /// month string and its fourteenth entry, Valentýn. That entry is not blank, so it is
        /// returned unchanged.
        /// </summary>
        public static string? Get(string? territory, DateTime day)
        {
            // The switch picks the source for the kind. The three month-string kinds share Lookup,
            // while English reads the dictionary, because that table lists only some days. An
            // unmatched kind gives null without touching any table.
            string? name = KindOf(territory) switch
            {
                Kind.Czech => Lookup(NameDayCalendars.Czech, day),
                Kind.Slovak => Lookup(NameDayCalendars.Slovak, day),
                Kind.Spanish => Lookup(NameDayCalendars.Spanish, day),
                Kind.English => NameDayCalendars.English.GetValueOrDefault((day.Month, day.Day)),
                _ => null,
            };
            // Empty and whitespace-only names become null here. An empty table entry such as
            // Slovak 25 December therefore looks the same to callers as an unknown territory or an
            // unlisted English day.
            return string.IsNullOrWhiteSpace(name) ? null : name;
        }

        /// <summary>
        /// The territory is trimmed and upper-cased before matching, so " sk" and "Sk" both select
        /// Slovak. ToUpperInvariant keeps the match independent of the current culture's casing
        /// rules. A null territory short-circuits through ?. to a null switch value and falls to
        /// Kind.None, like any other unmatched code. Four codes, EN, GB, UK and US, share the
        /// English table.
        /// </summary>
        static Kind KindOf(string? territory) =>
            territory?.Trim().ToUpperInvariant() switch
            {
                "CZ" => Kind.Czech,
                "SK" => Kind.Slovak,
                "ES" => Kind.Spanish,
                "EN" or "GB" or "UK" or "US" => Kind.English,
                _ => Kind.None,
            };

        /// <summary>
        /// Splits the month string at index day.Month - 1 and returns the entry at day.Day - 1,
        /// both shifting from one-based calendar numbers to zero-based indexes. The split runs
        /// again on every call; no result is cached between calls.
        /// </summary>
        static string? Lookup(IReadOnlyList<string> months, DateTime day)
        {
            // StringSplitOptions.None keeps empty entries, and that is what holds each position
            // equal to its day number. With RemoveEmptyEntries the Slovak November list would lose
            // its second slot, so 2 November would return Hubert and every later day would be one
            // off.
            string[] names = months[day.Month - 1].Split('|', StringSplitOptions.None);
            // A day past the last entry of the month returns null instead of throwing an index
            // error. For example, a list of 29 entries asked for day 30 gives null. Czech February
            // has a 29th entry, Horymír, so a leap day gets a name there.
            return day.Day > names.Length ? null : names[day.Day - 1];
        }

        /// <summary>
        /// Selector passed from KindOf to Get. Its members match the arms of the switch in Get; a
        /// member added without a matching arm falls to the discard arm and yields null.
        /// </summary>
        enum Kind
        {
            /// <summary>
            /// Kind for null, blank or unrecognised territory codes. Get reaches no table for it
            /// and returns null through the discard arm.
            /// </summary>
            None,
            Czech,
            Slovak,
            Spanish,
            English,
        }
    }
}
